/*
 * Drives the camera's parallax scrolling from a placed hotspot. Each LateUpdate it checks whether
 * the camera's target player has crossed the hotspot's x position in the configured direction.
 * While that holds, it eases each layer's move speed toward scrollSpeed scaled by that layer's own
 * factors. When the player is on the near side or there is no target, layer speeds keep their last
 * values and are not reset.
 */
using UnityEngine;

public class BGScrollTrigger : MonoBehaviour
{
	[Header("Hotspot Settings")]
	public Vector2 scrollSpeed;
    public float transitionSpeed;
    public bool enterFromRight;
    private bool activated;
    private float genericTimer;

    /* Gizmos to show position of the Hotspot in the Editor */
	private void OnDrawGizmos()
	{
        // A half-transparent black 48 by 48 box marks the hotspot in the editor and does nothing
        // in play.
        Gizmos.color = new Color(0, 0, 0, .5f);
        Gizmos.DrawCube(transform.position, new Vector3(48, 48, 1));

	}

	// Start is called before the first frame update
	void Start()
    {
        
    }

    private void LateUpdate()
    {
        if (FPCamera.stageCamera.targetPlayer != null)
        {
            // Crossing means the player is right of the hotspot, or left of it when enterFromRight
            // is set; the test runs every frame, so walking back deactivates the hotspot.
            if ((!enterFromRight) && (FPCamera.stageCamera.targetPlayer.position.x > transform.position.x) || ((enterFromRight) && (FPCamera.stageCamera.targetPlayer.position.x < transform.position.x)))
            {
                activated = true;
            }
            else
            {
                activated = false;
            }
        }
        else
        {
            activated = false;
        }

        if (activated)
        {
            // The loop starts at index 1, so the layer at index 0 keeps its speed.
            for (int i = 1; i < FPCamera.stageCamera.parallaxLayers.Length; i++)
            {
                // Each axis moves by transitionSpeed times the layer factor per frame and is
                // clamped so it lands exactly on the target. Example: scrollSpeed.x 4, xFactor 0.5
                // and transitionSpeed 0.4 give target 2 and step 0.2, so 1.9 becomes 2, not 2.1.
                if (FPCamera.stageCamera.parallaxLayers[i].xMoveSpeed < scrollSpeed.x * FPCamera.stageCamera.parallaxLayers[i].xFactor)
                {
                    FPCamera.stageCamera.parallaxLayers[i].xMoveSpeed = Mathf.Min(FPCamera.stageCamera.parallaxLayers[i].xMoveSpeed + transitionSpeed * FPCamera.stageCamera.parallaxLayers[i].xFactor, scrollSpeed.x * FPCamera.stageCamera.parallaxLayers[i].xFactor);
                }
                else if (FPCamera.stageCamera.parallaxLayers[i].xMoveSpeed > scrollSpeed.x * FPCamera.stageCamera.parallaxLayers[i].xFactor)
                {
                    FPCamera.stageCamera.parallaxLayers[i].xMoveSpeed = Mathf.Max(FPCamera.stageCamera.parallaxLayers[i].xMoveSpeed - transitionSpeed * FPCamera.stageCamera.parallaxLayers[i].xFactor, scrollSpeed.x * FPCamera.stageCamera.parallaxLayers[i].xFactor);
                }
                if (FPCamera.stageCamera.parallaxLayers[i].yMoveSpeed < scrollSpeed.y * FPCamera.stageCamera.parallaxLayers[i].yFactor)
                {
                    FPCamera.stageCamera.parallaxLayers[i].yMoveSpeed = Mathf.Min(FPCamera.stageCamera.parallaxLayers[i].yMoveSpeed + transitionSpeed * FPCamera.stageCamera.parallaxLayers[i].yFactor, scrollSpeed.y * FPCamera.stageCamera.parallaxLayers[i].yFactor);
                }
                else if (FPCamera.stageCamera.parallaxLayers[i].yMoveSpeed > scrollSpeed.y * FPCamera.stageCamera.parallaxLayers[i].yFactor)
                {
                    FPCamera.stageCamera.parallaxLayers[i].yMoveSpeed = Mathf.Max(FPCamera.stageCamera.parallaxLayers[i].yMoveSpeed - transitionSpeed * FPCamera.stageCamera.parallaxLayers[i].yFactor, scrollSpeed.y * FPCamera.stageCamera.parallaxLayers[i].yFactor);
                }
            }
        }
    }
}
