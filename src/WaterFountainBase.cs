/*
 * Spawns one unparented splash per frame near position plus spawnOffset, scattered up to 10
 * sideways and up to 10 upward. Each splash drifts at half its offset plus 1 upward, so x speed
 * runs -5 to 5 and y speed 1 to 6.
 */
using UnityEngine;

public class WaterFountainBase : FPBaseObject
{
	public static int classID;

	[Header("Fountain Settings")]
	public Vector2 spawnOffset;

	// Start is called before the first frame update
	void Start()
	{
		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}

	private void Update()
	{
		float xOffset = Random.Range(-10f, 10f);
		float yOffset = Random.Range(0f, 10f);
		TinySplash splash = (TinySplash)FPStage.CreateStageObject(TinySplash.classID, this.position.x + spawnOffset.x + xOffset, this.position.y + spawnOffset.y + yOffset);
		splash.parentObject = null;
		splash.velocity.x = xOffset * 0.5f;
		splash.velocity.y = yOffset * 0.5f + 1;
		splash.xOffset = xOffset;
		splash.yOffset = yOffset;
	}
}
