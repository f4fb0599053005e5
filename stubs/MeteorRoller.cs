// Plain stand-in for the rolling enemy (not the enemy): the members that the stage objects use, set
// by whoever runs the stage as the real enemy would. It neither moves nor attacks.
using UnityEngine;

/// <summary>
/// Stand-in for the rolling enemy.
/// </summary>
public class MeteorRoller : FPBaseObject
{
	public static int classID;

	public FPHitBox hbWeakpoint;
	public bool onGround;
	public Vector2 velocity;
	public float groundVel;

	// Start is called before the first frame update
	void Start()
	{
		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}
}
