using UnityEngine;

/// <summary>
/// A sprite that hangs off its parent object at an offset.
/// </summary>
public class FPChildSprite : MonoBehaviour
{
	public FPBaseObject parentObject;
	public float xOffset;
	public float yOffset;
	public SpriteRenderer childSprite;

	// After the parent has moved in its Update.
	private void LateUpdate()
	{
		if (this.parentObject != null)
		{
			transform.position = new Vector3(this.parentObject.position.x + this.xOffset, this.parentObject.position.y + this.yOffset, transform.position.z);
		}
	}
}
