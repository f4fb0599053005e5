/*
 * Builds each test's world and steps it. New clears the scene and places a fresh FPStage, and
 * Place makes a GameObject named after the component type at a point and adds that component. The
 * other builders preset players, cameras, chain segments and hit boxes. Run steps the scene one
 * frame at a time, and All reads back what the stage lists for a class ID.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's scene and the stage are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a new stage in a new scene, as the example does, and runs its frames.
/// </summary>
public static class Stage
{
	public static void New()
	{
		Scene.Clear();
		Place<FPStage>(0, 0);
	}

	public static T Place<T>(float x, float y) where T : Component
	{
		GameObject obj = new GameObject(typeof(T).Name);
		obj.transform.position = new Vector3(x, y, 0);
		return obj.AddComponent<T>();
	}

	public static FPPlayer Player(float x, float y)
	{
		FPPlayer player = Place<FPPlayer>(x, y);
		// The hit box is 16 wide and 32 tall around the player, so it reaches 16 below its centre.
		player.hbTouch = Box(-8, 16, 8, -16);
		return player;
	}

	public static FPCamera Camera(FPPlayer target)
	{
		FPCamera camera = Place<FPCamera>(0, 0);
		camera.targetPlayer = target;
		// Both layers follow the target at half its movement; only layer 1 is given speeds by the
		// tests.
		camera.parallaxLayers = new[] { new FPParallaxLayer { xFactor = 0.5f, yFactor = 0.5f }, new FPParallaxLayer { xFactor = 0.5f, yFactor = 0.5f } };
		return camera;
	}

	public static FPChildSprite Segment()
	{
		GameObject prefab = new GameObject("Segment", true);
		FPChildSprite segment = prefab.AddComponent<FPChildSprite>();
		segment.childSprite = prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<BoxCollider2D>().size = new Vector2(32, 8);
		return segment;
	}

	public static FPHitBox Box(float left, float top, float right, float bottom)
	{
		return new FPHitBox { left = left, top = top, right = right, bottom = bottom, enabled = true, visible = true };
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Scene.RunFrame();
		}
	}

	public static List<FPBaseObject> All(int classID)
	{
		List<FPBaseObject> found = new List<FPBaseObject>();
		FPBaseObject obj = null;
		// The ref cursor starts at null, and ForEach moves it to each listed object until it
		// returns false.
		while (FPStage.ForEach(classID, ref obj))
		{
			found.Add(obj);
		}
		return found;
	}
}
