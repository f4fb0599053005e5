using UnityEngine;

/// <summary>
/// Spins the transform about Z by rotationSpeed per frame, kept in the 0 to 360 range.
/// </summary>
public class RotatingSprite : MonoBehaviour
{
	public float rotationSpeed;
	public float angleOffset;

	private float angle;


	// Start is called before the first frame update
	void Start()
    {
        angle = angleOffset;
		
	}

    // Update is called once per frame
    void Update()
    {
        if (FPStage.state != FPStageState.STATE_PAUSED)
        {
            // Step is per frame, not scaled by delta time, so spin speed follows the frame rate.
            angle += rotationSpeed;
            // A single wrap assumes rotationSpeed stays under 360 in size.
            if (angle >= 360)
            {
                angle -= 360;
            }
            else if (angle < 0)
            {
                angle += 360;
            }
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
	}
}
