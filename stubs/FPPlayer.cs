// Plain stand-in for the player character (not the character): the members that the stage objects
// use, set by whoever runs the stage as the real character would. It neither moves nor reads input.
using UnityEngine;

/// <summary>
/// Stand-in for the player character.
/// </summary>
public class FPPlayer : FPBaseObject
{
	public static int classID;
	public FPObjectState state;

	public Vector2 velocity;
	public float groundVel;
	public float groundAngle;
	public bool onGround;
	public bool mustRotate;
	public Collider2D colliderGround;
	public FPHitBox hbTouch;
	public string currentAnimation;
	public bool jumpReleaseFlag;
	public bool jumpAbilityFlag;
	public int boostCount;

	// Start is called before the first frame update
	void Start()
	{
		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}

	public void SetPlayerAnimation(string animationName)
	{
		this.currentAnimation = animationName;
	}

	public void State_KO()
	{
	}

	public void State_InAir()
	{
	}

	public void State_Lilac_DivekickPt2()
	{
	}
}
