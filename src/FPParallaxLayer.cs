using System;
using UnityEngine;

/// <summary>
/// A background layer: follows the camera by its factors and scrolls by its move speeds.
/// </summary>
[Serializable]
public class FPParallaxLayer
{
	public float xFactor;
	public float yFactor;
	public float xMoveSpeed;
	public float yMoveSpeed;
	public Vector2 position;
	private Vector2 scroll;

	public void Follow(Vector2 cameraPosition)
	{
		this.scroll.x += this.xMoveSpeed * FPStage.deltaTime;
		this.scroll.y += this.yMoveSpeed * FPStage.deltaTime;
		this.position.x = cameraPosition.x * this.xFactor + this.scroll.x;
		this.position.y = cameraPosition.y * this.yFactor + this.scroll.y;
	}
}
