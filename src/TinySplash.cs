using UnityEngine;

/// <summary>
/// A short-lived splash drop: drifts by its velocity, alongside its parent object if it has one,
/// then ends so the stage can hand it out again.
/// </summary>
public class TinySplash : FPBaseObject
{
	public static int classID;

	public FPBaseObject parentObject;
	public Vector2 velocity;
	public float xOffset;
	public float yOffset;
	private float genericTimer;

	// Start is called before the first frame update
	void Start()
	{
		this.genericTimer = 0;
		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}

	private void Update()
	{
		this.xOffset += this.velocity.x * FPStage.deltaTime;
		this.yOffset += this.velocity.y * FPStage.deltaTime;
		if (this.parentObject != null)
		{
			this.position.x = this.parentObject.position.x + this.xOffset;
			this.position.y = this.parentObject.position.y + this.yOffset;
		}
		else
		{
			this.position.x += this.velocity.x * FPStage.deltaTime;
			this.position.y += this.velocity.y * FPStage.deltaTime;
		}

		// Lives half a second; the timer is cleared for the next time the splash is handed out.
		this.genericTimer += FPStage.deltaTime;
		if (this.genericTimer >= 30)
		{
			this.genericTimer = 0;
			gameObject.SetActive(false);
		}
	}
}
