/*
 * Makes a bobbing water jet that lifts whatever enters its touch box. Each Update moves the
 * fountain up and down on a sine around its start height. It then clears jump and boost state for
 * every player inside hbTouch, lifts grounded players off and adds upward speed. Meteor rollers
 * whose weak point is inside get the same lift with a hard cap. Each touching object also gets one
 * splash parented to it per frame.
 */
using UnityEngine;

public class WaterFountain : FPBaseObject
{
	public static int classID;

	[Header("Fountain Settings")]
	public FPChildSprite backSprite;
	public float hoverSpeed;
	public float hoverHeight;
	public float hoverAngleOffset;
	public float fountainStrength;
	public float fountainMaxVelocity;
	public FPHitBox hbTouch;

    [Header("Sfx Settings")]
    public AudioClip sfxSplash;

    [HideInInspector] public bool spawnParticles;
    private float startY;

	// Start is called before the first frame update
	void Start()
	{
		startY = transform.position.y;
		if(backSprite != null)
		{
			backSprite = Instantiate(backSprite);
			backSprite.parentObject = this;
		}
		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}

	//Draw the Gizmos
	void OnDrawGizmosSelected()
	{
		Vector3 start, end;
		start.z = 0;
		end.z = 0;

		// Draws hbTouch's edges around the transform, and only while the object is selected and
		// visible is set.
		if(hbTouch.visible)
		{
			//Touch Hitbox
			Gizmos.color = new Color(0, 0, 0.75f, 1);
			start.x = transform.position.x + hbTouch.left;
			end.x = transform.position.x + hbTouch.right;
			start.y = transform.position.y + hbTouch.top;
			end.y = transform.position.y + hbTouch.top;
				
			Gizmos.DrawLine(start, end);

			start.x = transform.position.x + hbTouch.left;
			end.x = transform.position.x + hbTouch.right;
			start.y = transform.position.y + hbTouch.bottom;
			end.y = transform.position.y + hbTouch.bottom;

			Gizmos.DrawLine(start, end);

			start.x = transform.position.x + hbTouch.left;
			end.x = transform.position.x + hbTouch.left;
			start.y = transform.position.y + hbTouch.top;
			end.y = transform.position.y + hbTouch.bottom;

			Gizmos.DrawLine(start, end);

			start.x = transform.position.x + hbTouch.right;
			end.x = transform.position.x + hbTouch.right;
			start.y = transform.position.y + hbTouch.top;
			end.y = transform.position.y + hbTouch.bottom;

			Gizmos.DrawLine(start, end);
		}
	}

	private void Update()
	{
		FPBaseObject obj = null;
		FPPlayer player = null;

		// This uses the angle before it advances, and only passing 360 is wrapped. Example:
		// hoverHeight 8 at angle 30 puts the fountain 4 above startY.
		this.position.y = startY + (Mathf.Sin(Mathf.Deg2Rad * this.hoverAngleOffset) * this.hoverHeight);
		this.hoverAngleOffset += this.hoverSpeed * FPStage.deltaTime;
		if( this.hoverAngleOffset >= 360 )
		{
			this.hoverAngleOffset -= 360;
		}

		while (FPStage.ForEach(FPPlayer.classID, ref obj))
		{
			player = (FPPlayer)obj;
			if (FPCollision.CheckAABB(this, hbTouch, obj, player.hbTouch))
			{
				// These airborne animations become Spring, and the second part of the dive kick
				// also drops to the plain in-air state.
				if (player.currentAnimation == "Jumping" || player.currentAnimation == "DoubleJump" || player.currentAnimation == "Pounce" || player.currentAnimation == "Floating")
				{
					player.SetPlayerAnimation("Spring");
                }
                if(player.state == player.State_Lilac_DivekickPt2)
                {
                    player.state = player.State_InAir;
                    player.SetPlayerAnimation("Spring");
                }

                player.jumpReleaseFlag = false;
				player.jumpAbilityFlag = false;
                player.boostCount = 0;
                // A grounded player is lifted off with its ground speed turned into horizontal
                // velocity.
                if(player.onGround)
                {
                    player.angle = 0;
					player.velocity.x = player.groundVel;
                    player.onGround = false;
                }
				// The cap is checked before adding, so speed can pass fountainMaxVelocity by up to
				// fountainStrength: with max 8 and strength 0.5, a speed of 7.8 becomes 8.3.
				if (player.velocity.y < this.fountainMaxVelocity)
				{
					player.velocity.y += this.fountainStrength;
				}

        /* Add splash particles */
                float xOffset = Random.Range(-15f, 15f);
                // The offsets double as drift, so x from -15 to 15 gives x speed -7.5 to 7.5, and
                // y from -20 to 30 gives y speed -3 to 7.
                float yOffset = Random.Range(-20f, 30f);
                TinySplash splash = (TinySplash)FPStage.CreateStageObject(TinySplash.classID, player.position.x + xOffset, player.position.y + yOffset);
                splash.parentObject = player;
                splash.velocity.x = xOffset * 0.5f;
                splash.velocity.y = yOffset * 0.2f + 1;
                splash.xOffset = xOffset;
                splash.yOffset = yOffset;
			}
		}

        obj = null;
        MeteorRoller roller = null;
        while(FPStage.ForEach(MeteorRoller.classID, ref obj))
        {
            roller = (MeteorRoller)obj;
			if (FPCollision.CheckAABB(this, hbTouch, obj, roller.hbWeakpoint))
			{
                //Meteor Roller is in the Fountain
                if(roller.onGround)
                {
                    roller.angle = 0;
                    roller.velocity.x = roller.groundVel;
                    roller.onGround = false;
                }
                // Rollers are capped at half of fountainMaxVelocity, and the cap applies after
                // adding.
                roller.velocity.y = Mathf.Min(roller.velocity.y+fountainStrength, fountainMaxVelocity * 0.5f);

				//splash
                float xOffset = Random.Range(-15f, 15f);
                float yOffset = Random.Range(-20f, 30f);
                TinySplash splash = (TinySplash)FPStage.CreateStageObject(TinySplash.classID, roller.position.x + xOffset, roller.position.y + yOffset);
                splash.parentObject = roller;
                splash.velocity.x = xOffset * 0.5f;
                splash.velocity.y = yOffset * 0.2f + 1;
                splash.xOffset = xOffset;
                splash.yOffset = yOffset;
            }
        }
    }
}
