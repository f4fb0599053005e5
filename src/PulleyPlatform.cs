/*
 * Moves a platform around a racetrack loop. The loop is a half circle above the pivot, a straight
 * drop of 2 × amplitudeY, a half circle below and a straight climb back. genericTimer drives the
 * curves, pulleyTimer drives the straights, and pulleyHalf records which half is active. Standing
 * players are carried, and while one rides, WeightShift changes weightSpeed, which scales both
 * timers. When tagged Terrain Solid, the platform also blocks players with a box taken from its
 * BoxCollider2D.
 */
using UnityEngine;

public class PulleyPlatform : FPBaseObject
{
	public static int classID;

    [Header("Platform Movement Settings")]
    public float amplitudeX;
    public float amplitudeY;
    public float platformSpeed = 1;
    public float angleOffset;

    [Header("Pulley Settings")]
    public float pulleySpeed;
    public float pulleyYOffset;
    public int pulleyHalf;
    public float weightForce;

    private float pulleyTimer;
    private Vector2 pivotPos;
    private float platformAngle;
    private Collider2D colliderPlatform;
    private Vector2 playerVelocity;
    private bool playerWeight;
    private float weightSpeed;
    private float genericTimer;
    private FPHitBox hbSolid;

    //Gizmos
    private void OnDrawGizmos()
    {
        // The gizmo draws both half circles, shifted up and down by amplitudeY, and the straights
        // at x = ±amplitudeX that join them.
        Gizmos.color = new Color(1, 1, 1, 0.75f);
        Vector3 nextPos, prevPos;
        float angle = 0;
        nextPos.z = 0;
        prevPos.x = 0;
        prevPos.y = 0;
        prevPos.z = 0;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                nextPos.x = (Mathf.Cos(angle * Mathf.Deg2Rad) * amplitudeX) + transform.position.x;
                nextPos.y = (Mathf.Sin(angle * Mathf.Deg2Rad) * amplitudeX) + transform.position.y;
                angle += 22.5f;
                prevPos.x = (Mathf.Cos(angle * Mathf.Deg2Rad) * amplitudeX) + transform.position.x;
                prevPos.y = (Mathf.Sin(angle * Mathf.Deg2Rad) * amplitudeX) + transform.position.y;
                if(i < 2)
                {
                    nextPos.y += amplitudeY;
                    prevPos.y += amplitudeY;
                }
                else
                {
                    nextPos.y -= amplitudeY;
                    prevPos.y -= amplitudeY;
                }
                Gizmos.DrawLine(nextPos, prevPos);
            }
        }
        nextPos.y = transform.position.y + amplitudeY;
        prevPos.y = transform.position.y - amplitudeY;

		nextPos.x = transform.position.x - amplitudeX;
		prevPos.x = transform.position.x - amplitudeX;

		Gizmos.DrawLine(nextPos, prevPos);

		nextPos.x = transform.position.x + amplitudeX;
		prevPos.x = transform.position.x + amplitudeX;

		Gizmos.DrawLine(nextPos, prevPos);
	}

	// Start is called before the first frame update
	void Start()
    {
        pivotPos.x = transform.position.x;
        pivotPos.y = transform.position.y;
        platformAngle += angleOffset;
        // A nonzero pulleyYOffset starts the platform partway along a straight.
        pulleyTimer = pulleyYOffset;
        weightSpeed = 1;
        this.colliderPlatform = GetComponent<Collider2D>();

		if (tag == "Terrain Solid")
		{
			BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
			this.hbSolid.top = boxCollider2D.size.y * 0.5f + boxCollider2D.offset.y;
			this.hbSolid.bottom = boxCollider2D.size.y * -0.5f + boxCollider2D.offset.y;
			this.hbSolid.right = boxCollider2D.size.x * 0.5f + boxCollider2D.offset.x;
			this.hbSolid.left = boxCollider2D.size.x * -0.5f + boxCollider2D.offset.x;
			this.hbSolid.enabled = true;
		}

		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}

    //Position changing
    void Update()
    {
        Vector2 originalPosition = this.position;
        // platformAngle runs 0 to 180 on the upper curve when pulleyHalf is 0 and 180 to 360 on
        // the lower curve when it is 1; because it is computed before genericTimer advances, it is
        // still below 180 or 360 when a curve ends.
        platformAngle = genericTimer + (pulleyHalf * 180);
        float angle = 0;

        if(pulleyTimer <= 0)
        {
            genericTimer += Mathf.Abs(platformSpeed * weightSpeed) * FPStage.deltaTime;
            if(genericTimer >= 180)
            {
                genericTimer = 0;
                pulleyTimer = amplitudeY * 2;
                // At the end of a curve, the straight starts at full length. platformAngle snaps
                // to 0 after the upper curve or to 180 after the lower one, which the next block
                // turns into angle 180 (left side) or 0 (right side).
                if((platformAngle % 360) >= 180)
                {
                    platformAngle = 180;
                }
                else
                {
                    platformAngle = 0;
                }
            }
        }

        if(pulleyTimer > 0)
        {
            if((platformAngle % 360) >= 180)
            {
                angle = 0;
            }
            else
            {
				angle = 180;
			}
            // Taking the magnitude keeps the timers advancing even when weightSpeed or
            // platformSpeed is negative.
            pulleyTimer -= Mathf.Abs(pulleySpeed * weightSpeed) * FPStage.deltaTime;
            if(pulleyTimer <= 0)
            {
                // Finishing a straight flips pulleyHalf, so the next curve is the other half
                // circle.
                pulleyHalf += 1;
                if (pulleyHalf > 1)
                {
                    pulleyHalf = 0;
                }
            }
        }
        else
        {
            angle = this.platformAngle;
        }

        if(platformSpeed >= 0)
        {
            this.position.x = Mathf.Floor(Mathf.Cos(angle * Mathf.Deg2Rad) * this.amplitudeX);
            this.position.x += this.pivotPos.x;
        }
        else
        {
			// A negative platformSpeed mirrors x, so the loop runs the other way round.
			this.position.x = Mathf.Floor(Mathf.Cos(angle * Mathf.Deg2Rad) * -this.amplitudeX);
			this.position.x += this.pivotPos.x;
		}


        // The curve's y also uses amplitudeX, so the curves are true half circles, centred
        // amplitudeY above the pivot on half 0 and amplitudeY below it on half 1.
        this.position.y = Mathf.Floor(Mathf.Sin(angle * Mathf.Deg2Rad) * this.amplitudeX) + amplitudeY - (pulleyHalf * amplitudeY * 2);
        this.position.y += this.pivotPos.y;



        if (this.pulleyTimer > 0)
        {
            if(pulleyHalf == 0)
            {
                // Example: with amplitudeY 32 and pulleyTimer 48 on half 0, y shifts by -16; the
                // shift runs from 0 down to -64 on the way down, and on half 1 from 0 up to +64.
                this.position.y += pulleyTimer - amplitudeY * 2;
            }
            else
            {
				this.position.y -= pulleyTimer - amplitudeY * 2;
			}
		}
        originalPosition.x -= this.position.x;
        originalPosition.y -= this.position.y;

        FPBaseObject obj = null;
        while(FPStage.ForEach(FPPlayer.classID, ref obj))
        {
            FPPlayer player = (FPPlayer)obj;
            if (player.colliderGround == this.colliderPlatform)
            {
                player.position.x -= originalPosition.x;
                player.position.y -= originalPosition.y;
                //Player is on this platform
                if(!playerWeight)
                {
                    playerWeight = true;
                }
            }
            else
            {
                // The flag is rewritten for every player, so the last player ForEach visits
                // decides it.
                if(playerWeight)
                {
                    playerWeight = false;
                }
            }
			if (this.tag == "Terrain Solid" && player.state != player.State_KO)
			{
				// Result 1 lands the player with a flat ground angle and no vertical speed,
				// results 2 and 3 stop horizontal motion, and result 4 cancels only upward motion.
				switch (FPCollision.SolidAABB(this, this.hbSolid, obj, player.hbTouch))
				{
					case 1:
						player.onGround = true;
						player.groundAngle = 0;
						player.mustRotate = true;
						player.velocity.y = 0;
						break;
					case 2:
					case 3:
						player.groundVel = 0;
						player.velocity.x = 0;
						break;
					case 4:
						if (player.velocity.y > 0)
						{
							player.velocity.y = 0;
						}
						break;
				}
			}
		}
        WeightShift();
    }

    //Shifts the weight
    void WeightShift()
    {
        // Steps are 0.05 per call and not scaled by deltaTime. Example: with weightForce 2 and a
        // rider in (90, 270], weightSpeed drops from 1 to 0 in 20 calls, stalling the platform,
        // and reaches -2 after 60. With no rider it drifts back to 1.
        if(playerWeight)
        {
            if (platformAngle > 90 && platformAngle <= 270)
            {
                weightSpeed = Mathf.Max(weightSpeed - 0.05f, -weightForce);
            }
            else
            {
                weightSpeed = Mathf.Min(weightSpeed + 0.05f, weightForce);
            }
        }
        else
        {
            if(weightSpeed > 1)
            {
                weightSpeed = Mathf.Max(weightSpeed - 0.05f, 1);
            }
            else if (weightSpeed < 1)
            {
                weightSpeed = Mathf.Min(weightSpeed + 0.05f, 1);
            }

        }
    }
}
