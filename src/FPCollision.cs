using UnityEngine;

/// <summary>
/// Hitbox checks between stage objects; each box's edges are offsets from its owner's position, and
/// a box that is not enabled touches nothing.
/// </summary>
public static class FPCollision
{
	public static bool CheckAABB(FPBaseObject objA, FPHitBox hbA, FPBaseObject objB, FPHitBox hbB)
	{
		return hbA.enabled && hbB.enabled
			&& objA.position.x + hbA.left < objB.position.x + hbB.right
			&& objA.position.x + hbA.right > objB.position.x + hbB.left
			&& objA.position.y + hbA.bottom < objB.position.y + hbB.top
			&& objA.position.y + hbA.top > objB.position.y + hbB.bottom;
	}

	// As CheckAABB, with each box turned about its owner by the owner's angle.
	public static bool CheckOOBB(FPBaseObject objA, FPHitBox hbA, FPBaseObject objB, FPHitBox hbB)
	{
		if (!hbA.enabled || !hbB.enabled)
		{
			return false;
		}
		Vector2[] cornersA = Corners(objA, hbA);
		Vector2[] cornersB = Corners(objB, hbB);
		// Two boxes are apart when an edge direction of either box separates their corners.
		return Overlap(cornersA, cornersB, objA.angle) && Overlap(cornersA, cornersB, objA.angle + 90)
			&& Overlap(cornersA, cornersB, objB.angle) && Overlap(cornersA, cornersB, objB.angle + 90);
	}

	// 0 when apart; else pushes objB out of objA along the shallower overlap and tells where it was:
	// 1 on top, 2 left, 3 right, 4 below.
	public static int SolidAABB(FPBaseObject objA, FPHitBox hbA, FPBaseObject objB, FPHitBox hbB)
	{
		if (!CheckAABB(objA, hbA, objB, hbB))
		{
			return 0;
		}
		float top = objA.position.y + hbA.top - (objB.position.y + hbB.bottom);
		float left = objB.position.x + hbB.right - (objA.position.x + hbA.left);
		float right = objA.position.x + hbA.right - (objB.position.x + hbB.left);
		float bottom = objB.position.y + hbB.top - (objA.position.y + hbA.bottom);
		float least = Mathf.Min(Mathf.Min(top, left), Mathf.Min(right, bottom));
		if (least == top)
		{
			objB.position.y += top;
			return 1;
		}
		if (least == left)
		{
			objB.position.x -= left;
			return 2;
		}
		if (least == right)
		{
			objB.position.x += right;
			return 3;
		}
		objB.position.y -= bottom;
		return 4;
	}

	private static Vector2[] Corners(FPBaseObject obj, FPHitBox hb)
	{
		float cos = Mathf.Cos(obj.angle * Mathf.Deg2Rad);
		float sin = Mathf.Sin(obj.angle * Mathf.Deg2Rad);
		float[] x = { hb.left, hb.right, hb.right, hb.left };
		float[] y = { hb.top, hb.top, hb.bottom, hb.bottom };
		Vector2[] corners = new Vector2[4];
		for (int i = 0; i < 4; i++)
		{
			corners[i].x = obj.position.x + x[i] * cos - y[i] * sin;
			corners[i].y = obj.position.y + x[i] * sin + y[i] * cos;
		}
		return corners;
	}

	// Whether the corners of the two boxes overlap along the direction at this angle.
	private static bool Overlap(Vector2[] cornersA, Vector2[] cornersB, float angle)
	{
		float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
		float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
		for (int i = 0; i < 4; i++)
		{
			float a = cornersA[i].x * cos + cornersA[i].y * sin;
			float b = cornersB[i].x * cos + cornersB[i].y * sin;
			minA = Mathf.Min(minA, a);
			maxA = Mathf.Max(maxA, a);
			minB = Mathf.Min(minB, b);
			maxB = Mathf.Max(maxB, b);
		}
		return minA < maxB && minB < maxA;
	}
}
