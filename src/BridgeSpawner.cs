/*
 * Simulates a sagging rope bridge built from copies of segment sprites. Start clones the segment
 * prefabs and spaces them evenly across twice width. Each Update finds where a grounded player
 * stands and turns that into a dip that is deepest over the middle. It shapes the heights as two
 * sine curves meeting at the player and eases each sprite toward its height. With animateOnStep,
 * segments near the player also step through frames on a timer.
 */
using UnityEngine;

public class BridgeSpawner : FPBaseObject
{
	public static int classID;
	public FPObjectState state;

	[Header("Bridge Settings")]
	public FPChildSprite[] segments;
	public float width;
    public float maxTension;
	private float[] height;

	[Header("Bridge Animation")]
	public bool animateOnStep;
	private int[] animFrame;
	public Sprite[] frames;
	private float frameTimer;
	private bool frameTimerReset;

	//Touch Hitbox for the Platform
	private FPHitBox hbTouch;

	//Draw the gizmos
	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 1, 1, 1);
		Vector3 size;
		size.z = 0;
		size.x = width * 2;
		size.y = 32;
		Vector3 pos;
		pos.z = 0;
		pos.y = transform.position.y;
		pos.x = transform.position.x;
		Gizmos.DrawWireCube(pos, size);

		if (this.segments.Length > 0)
		{
			for (int i = 0; i < this.segments.Length; i++)
			{
				if (this.segments[i] != null)
				{
					if (this.segments[i].GetComponent<BoxCollider2D>() != null)
					{
						float radius = this.segments[i].GetComponent<BoxCollider2D>().size.x * 0.5f;
						Gizmos.DrawWireSphere(new Vector3(transform.position.x - width + (float)i / (segments.Length - 1) * width * 2, transform.position.y, transform.position.z), radius);
					}
				}
			}
		}
	}

	// Start is called before the first frame update
	void Start()
    {
		this.hbTouch.left = -this.width;
		this.hbTouch.top = 100;
		this.hbTouch.right = this.width;
		this.hbTouch.bottom = -100;
		this.hbTouch.enabled = true;

		this.height = new float[this.segments.Length];
		this.animFrame = new int[this.segments.Length];

		for (int i = 0; i < this.segments.Length; i++)
		{
			this.segments[i] = Instantiate(this.segments[i]);
			this.segments[i].parentObject = this;
			// This spreads segments from -width to +width; five segments with width 64 get offsets
			// -64, -32, 0, 32 and 64.
			this.segments[i].xOffset = -this.width + (float)i / (this.segments.Length - 1) * this.width * 2;
		}

		base.Start();

		classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
		this.objectID = classID;
	}

	private void Update()
	{
        //Update the Height of every segment
		for (int i = 0; i < segments.Length; i++)
		{
			height[i] = 0;
		}
		// The first segment's collider width serves as the segment spacing, so segments[0] is
		// expected to carry a BoxCollider2D.
		float segmentWidth = segments[0].GetComponent<BoxCollider2D>().size.x;

		// The value stays -9999 when nobody stands on the bridge, which makes tension zero for any
		// width under that distance and lets the bridge relax flat.
		float currentPosition = -9999;

		//Find the first Player that is standing on the Bridge
		FPBaseObject obj = null;
		// Each grounded player inside the box overwrites currentPosition, so the last one visited
		// wins.
		while(FPStage.ForEach(FPPlayer.classID, ref obj))
        {
			FPPlayer player = (FPPlayer)obj;
            if (FPCollision.CheckOOBB(this, this.hbTouch, obj, player.hbTouch) && player.onGround)
            {
                currentPosition = player.position.x;
            }
        }


		//Find the player's position along the rope
		int playerSegment = (int)Mathf.Max(Mathf.Min(Mathf.Abs(currentPosition - this.position.x - this.width) / segmentWidth, this.width * 2), 0);

		//Find the tightness of the rope
		float tension = maxTension * Mathf.Max(1 - Mathf.Abs(Mathf.Floor(currentPosition - this.position.x) / width), 0);


		//Start drawing the left part of the rope
		float amount = 0;
		// playerSegment counts segments from the right end, and tension falls off linearly from
		// the centre. Example: width 64, segment width 16 and a player 32 right of centre give |32
		// - 64| / 16 = 2 and half of maxTension.
		float leftAngle = 180;
		float rightStep = 90f / playerSegment;
		float leftStep = 90f / (segments.Length - playerSegment);
		// The left curve covers the first N - playerSegment segments, starting at 0 at the left
		// end and sinking toward -tension; the right loop fills in from the right end the same
		// way. With eight segments and playerSegment 2, the left curve uses angles 180, 165 ...
		// 105, and indices 7 and 6 get 180 and 135.
		for (int j = 0; j < segments.Length - playerSegment; j++)
		{
			//Height is based on a sine wave
			height[j] = Mathf.Sin(Mathf.Deg2Rad * leftAngle) * -tension;
			leftAngle -= leftStep;
		}
		//Right part of the rope
		for (int k = 0; k < playerSegment; k++)
		{
			height[Mathf.Max(segments.Length-k-1, 0)] = Mathf.Sin(Mathf.Deg2Rad * (180 - amount)) * -tension;
			amount += rightStep;
		}

		// The timer counts up to 5, and it resets on the frame after the frames advance, so frames
		// step at most once per cycle.
		if (this.frameTimer < 5)
		{
			this.frameTimer += FPStage.deltaTime;
		}
		else if (frameTimerReset)
		{
			frameTimer = 0;
		}

		// Each sprite closes 20 percent of the gap to its target height per frame.
		for (int i = 0; i < this.segments.Length; i++)
		{
			//Set the Platform's sprites
			this.segments[i].yOffset += (this.height[i] - this.segments[i].yOffset) * 0.2f;

			if (animateOnStep)
			{
				// Index N - playerSegment - 1 gets the last frame, and each step away drops one
				// frame: with four frames, eight segments and playerSegment 2, index 5 gets frame
				// 3 and indices 4 and 6 get frame 2.
				int targetFrame = Mathf.Max(Mathf.Min((frames.Length-1) - Mathf.Abs((segments.Length - i) - playerSegment - 1), frames.Length - 1), 0);

				//Update the animFrame
				if (frameTimer >= 5)
				{
					this.frameTimerReset = true;
					if (this.animFrame[i] > targetFrame)
					{
						this.animFrame[i]--;
					}
					else if (this.animFrame[i] < targetFrame)
					{
						this.animFrame[i]++;
					}
				}
				this.segments[i].childSprite.sprite = this.frames[this.animFrame[i]];
			}
		}
	}
}
