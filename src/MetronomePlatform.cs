/*
 * Swings a platform on a fixed-length arm below its start point, like a metronome. The stage-wide
 * platform timer drives it, so its phase depends only on platformSpeed and angleOffset. Each
 * Update turns the timer into a swing angle. On the half of the cycle chosen by type it uses a
 * quarter of the swing and clicks once on entering that half. It then moves the platform, carries
 * standing players by the same displacement and lays the chain sprites along the arm.
 */
using UnityEngine;

public class MetronomePlatform : FPBaseObject
{
    public static int classID;

    [Header("Platform Movement Settings")]
    public MetronomeTypes type;
    public float amplitude;
    public float angleOffset;
    public AudioClip sfxMetronome;
    private Vector2 pivotPos;
    private float platformAngle;
    private Collider2D colliderPlatform;
    private bool playSound;
    private bool hasSoundPlayed;

    [Header("Metronome Settings")]
    public FPChildSprite[] chainSprites;
    public float swingAngle = 45;
    public float platformSpeed = 1;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < chainSprites.Length; i++)
        {
            chainSprites[i] = Instantiate(chainSprites[i]);
            chainSprites[i].parentObject = this;
        }

        pivotPos.x = transform.position.x;
        pivotPos.y = transform.position.y;
        this.colliderPlatform = GetComponent<Collider2D>();

        base.Start();

        classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
        this.objectID = classID;
    }

    //Gizmos
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 1, 1, 0.75f);
        Vector3 nextPos, prevPos;
        float angle;
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;

        // Angle 270 points straight below the pivot in this cos/sin form, so the gizmo draws the
        // arc from 270 - swingAngle to 270 + swingAngle in eight quarter-swing steps, with a
        // sprite-sized box at each end.
        angle = 270 - swingAngle;
        nextPos.z = 0;
        prevPos.x = 0;
        prevPos.y = 0;
        prevPos.z = 0;
 
        nextPos.x = (Mathf.Cos(angle * Mathf.Deg2Rad) * amplitude) + transform.position.x;
        nextPos.y= (Mathf.Sin(angle * Mathf.Deg2Rad) * amplitude) + transform.position.y;
        if (sprite != null)
        {
            Gizmos.DrawWireCube(nextPos, new Vector3(sprite.rect.width, sprite.rect.height, 0));
        }
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                nextPos.x = (Mathf.Cos(angle * Mathf.Deg2Rad) * amplitude) + transform.position.x;
                nextPos.y = (Mathf.Sin(angle * Mathf.Deg2Rad) * amplitude) + transform.position.y;
                angle += swingAngle * 0.25f;
                prevPos.x = (Mathf.Cos(angle * Mathf.Deg2Rad) * amplitude) + transform.position.x;
                prevPos.y = (Mathf.Sin(angle * Mathf.Deg2Rad) * amplitude) + transform.position.y;
                Gizmos.DrawLine(nextPos, prevPos);
            }
            if (sprite != null)
            {
                Gizmos.DrawWireCube(prevPos, new Vector3(sprite.rect.width, sprite.rect.height, 0));
            }
        }
    }

    //The float platformAngle wrapped to 0-360 is the basis for knowing around where the platform should be
    void Update()
    {
        Vector2 originalPosition = this.position;
        this.platformAngle = (FPStage.platformTimer * platformSpeed) + this.angleOffset;
        float angle = 0;

        // Mathf.Repeat wraps the angle into 0 to 360. LEFT quarters the swing while the wrapped
        // angle is below 180, where sine is positive, and RIGHT quarters it above 180.
        if ((type == MetronomeTypes.LEFT && Mathf.Repeat(platformAngle, 360) < 180) || (type == MetronomeTypes.RIGHT && Mathf.Repeat(platformAngle, 360) > 180))
        {
            angle = Mathf.Sin(this.platformAngle * Mathf.Deg2Rad) * swingAngle * 0.25f;
            playSound = true;
        }
        else
        {
            angle = Mathf.Sin(this.platformAngle * Mathf.Deg2Rad) * swingAngle;
            playSound = false;
            hasSoundPlayed = false;
        }

        float left = FPCamera.stageCamera.left, right = FPCamera.stageCamera.right, top = FPCamera.stageCamera.top, bottom = FPCamera.stageCamera.bottom;

        // hasSoundPlayed is set even when the platform lies over 100 units outside the camera, so
        // that half's click is skipped rather than delayed; it clears again in the full-swing
        // half.
        if (playSound && !hasSoundPlayed)
        {
            if (position.x > left - 100 && position.x < right + 100 && position.y < top + 100 && position.y > bottom - 100)
            {
                FPAudio.PlaySfx(sfxMetronome);
            }
            hasSoundPlayed = true;
        }


        // Angle 0 hangs straight down from the pivot. Example: amplitude 64 and angle 45 place it
        // at x = floor(45.25) = 45 and y = floor(-45.25) = -46 from the pivot.
        this.position.x = Mathf.Floor(Mathf.Sin(angle * Mathf.Deg2Rad) * this.amplitude);
        this.position.x += this.pivotPos.x;

        this.position.y = Mathf.Floor(Mathf.Cos(angle * Mathf.Deg2Rad) * -this.amplitude);
        this.position.y += this.pivotPos.y;


        // originalPosition becomes old minus new, so subtracting it moves each rider by exactly
        // this frame's platform displacement.
        originalPosition.x -= this.position.x;
        originalPosition.y -= this.position.y;

        FPBaseObject obj = null;
        while (FPStage.ForEach(FPPlayer.classID, ref obj))
        {
            FPPlayer player = (FPPlayer)obj;
            if (player.colliderGround == this.colliderPlatform)
            {
                player.position.x -= originalPosition.x;
                player.position.y -= originalPosition.y;
            }
        }

        for(int i = 0; i < chainSprites.Length; i++)
        {
            // Sprite i sits at fraction i/(n-1) of the way from the platform to the pivot, so the
            // first sprite is on the platform and the last is on the pivot.
            chainSprites[i].xOffset = (pivotPos.x - position.x) * ((float)i / (chainSprites.Length - 1));
            chainSprites[i].yOffset = (pivotPos.y - position.y) * ((float)i / (chainSprites.Length - 1));
        }
    }
}
