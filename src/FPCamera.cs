using UnityEngine;

/// <summary>
/// The stage's camera: follows its target player and moves the parallax layers with it.
/// </summary>
public class FPCamera : MonoBehaviour
{
	public static FPCamera stageCamera;

	public FPPlayer targetPlayer;
	public FPParallaxLayer[] parallaxLayers;
	public float viewWidth = 640;
	public float viewHeight = 360;

	// Edges of the view around the camera's position; top and right are the larger.
	public float left;
	public float right;
	public float top;
	public float bottom;

	// Start is called before the first frame update
	void Start()
	{
		stageCamera = this;
	}

	private void LateUpdate()
	{
		if (this.targetPlayer != null)
		{
			transform.position = new Vector3(this.targetPlayer.position.x, this.targetPlayer.position.y, transform.position.z);
		}
		this.left = transform.position.x - this.viewWidth * 0.5f;
		this.right = transform.position.x + this.viewWidth * 0.5f;
		this.bottom = transform.position.y - this.viewHeight * 0.5f;
		this.top = transform.position.y + this.viewHeight * 0.5f;

		for (int i = 0; i < this.parallaxLayers.Length; i++)
		{
			this.parallaxLayers[i].Follow(transform.position);
		}
	}
}
