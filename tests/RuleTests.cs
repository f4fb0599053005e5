/*
 * Checks the engine rules that the job tests rely on. These are the stage's class registry and
 * object reuse, box overlap and solid push-out, camera edges and layer scrolling, and single
 * branches of the scroll trigger, the metronome and the pulley. Each case builds the smallest
 * stage or bare objects that reach one branch.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: the stage's registry, collisions, the camera, splashes, and the
/// branches of the stage objects.
/// </summary>
public class RuleTests
{
	[Fact]
	public void StageGivesATypeOneIdAndFindsOnlyItsLiveObjectsOnThisStage()
	{
		Stage.New();
		ParentActivator first = Stage.Place<ParentActivator>(0, 0);
		ParentActivator second = Stage.Place<ParentActivator>(0, 0);
		MeteorRoller roller = Stage.Place<MeteorRoller>(0, 0);
		Stage.Run(1);
		// Objects of one type share an ID, and a different type gets a different one.
		Assert.Equal(first.objectID, second.objectID);
		Assert.NotEqual(roller.objectID, first.objectID);
		Assert.Equal(new FPBaseObject[] { first, second }, Stage.All(ParentActivator.classID));
		// A deactivated object drops out of the list at once, without running a frame.
		second.gameObject.SetActive(false);
		Assert.Equal(new FPBaseObject[] { first }, Stage.All(ParentActivator.classID));
		Assert.Empty(Stage.All(0));

		// A new stage lists nothing from the stage before it.
		Stage.New();
		Stage.Run(1);
		Assert.Empty(Stage.All(ParentActivator.classID));
	}

	[Fact]
	public void SplashRidesAlongWithItsParentThenEndsAndIsHandedOutAgain()
	{
		Stage.New();
		FPPlayer player = Stage.Player(100, 0);
		TinySplash splash = Stage.Place<TinySplash>(0, 0);
		splash.parentObject = player;
		splash.velocity = new Vector2(1, 2);
		Stage.Run(1);
		player.position.x = 200;
		Stage.Run(1);
		// 202 is the parent's 200 plus two frames of x velocity 1, and 4 is two frames of y
		// velocity 2.
		Assert.Equal(new Vector2(202, 4), splash.position);
		Stage.Run(28);
		// After 30 frames in all, the splash has ended and is no longer listed.
		Assert.Empty(Stage.All(TinySplash.classID));
		// Creating the type again hands back the same ended instance, moved to (5, 6).
		Assert.Same(splash, FPStage.CreateStageObject(TinySplash.classID, 5, 6));
		Assert.Equal(new Vector2(5, 6), splash.position);
		Stage.Run(1);
		Assert.Equal(new FPBaseObject[] { splash }, Stage.All(TinySplash.classID));
	}

	[Fact]
	public void CameraEdgesFollowItsTargetAndLayersScrollByTheirSpeed()
	{
		Stage.New();
		FPPlayer player = Stage.Player(100, 50);
		FPCamera camera = Stage.Camera(player);
		camera.parallaxLayers[1].xMoveSpeed = 2;
		Stage.Run(1);
		// The view is 640 by 360 around the player at (100, 50): 100 - 320 = -220 and 50 + 180 =
		// 230.
		Assert.Equal(new[] { -220f, 420f, 230f, -130f }, new[] { camera.left, camera.right, camera.top, camera.bottom });
		player.position.x = 300;
		Stage.Run(1);
		Assert.Equal(-20, camera.left);
		// Layer 0 sits at half the player's position, (150, 25); layer 1 adds two frames of x
		// speed 2, giving 154.
		Assert.Equal(new Vector2(154, 25), camera.parallaxLayers[1].position);
		Assert.Equal(new Vector2(150, 25), camera.parallaxLayers[0].position);
	}

	[Fact]
	public void BoxesTouchOnlyWhenEnabledAndOverlappingAndTurnedBoxesByTheirAngle()
	{
		FPHitBox box = Stage.Box(-10, 10, 10, -10);
		FPBaseObject a = new FPBaseObject(), b = new FPBaseObject { position = new Vector2(15, 0) };
		// Boxes 20 wide with centres 15 apart overlap by 5.
		Assert.True(FPCollision.CheckAABB(a, box, b, box) && FPCollision.CheckOOBB(a, box, b, box));
		FPHitBox disabled = box;
		disabled.enabled = false;
		// A disabled box on either side stops a touch.
		Assert.False(FPCollision.CheckAABB(a, box, b, disabled) || FPCollision.CheckOOBB(a, disabled, b, box));
		b.position.x = 25;
		// At 25 apart there is a gap of 5.
		Assert.False(FPCollision.CheckAABB(a, box, b, box) || FPCollision.CheckOOBB(a, box, b, box));

		FPHitBox bar = Stage.Box(-20, 2, 20, -2), small = Stage.Box(-2, 2, 2, -2);
		b.position = new Vector2(0, 15);
		// The bar reaches only 2 up, and the small box starts at 13.
		Assert.False(FPCollision.CheckOOBB(a, bar, b, small));
		a.angle = 90;
		// Turned 90 degrees, the bar reaches 20 up, which only the oriented check takes into
		// account.
		Assert.True(FPCollision.CheckOOBB(a, bar, b, small));
		Assert.False(FPCollision.CheckAABB(a, bar, b, small));
		// Apart only along the turned box's own edges.
		a.angle = 0;
		b.angle = 45;
		b.position = new Vector2(24, 24);
		// On a's axes, b reaches to 24 - 14.14 = 9.86, inside a's 10; along b's diagonal, the
		// centres are 33.94 apart, more than the 14.14 + 10 both boxes reach.
		Assert.False(FPCollision.CheckOOBB(a, box, b, box));
	}

	[Theory]
	[InlineData(0, 18, 1, 0, 20)]
	[InlineData(-18, 0, 2, -20, 0)]
	[InlineData(18, 0, 3, 20, 0)]
	[InlineData(0, -18, 4, 0, -20)]
	[InlineData(0, 30, 0, 0, 30)]
	public void SolidBoxPushesTheOtherOutAlongTheShallowerOverlap(float x, float y, int side, float pushedX, float pushedY)
	{
		FPHitBox box = Stage.Box(-10, 10, 10, -10);
		FPBaseObject solid = new FPBaseObject(), other = new FPBaseObject { position = new Vector2(x, y) };
		// Sides are 1 top, 2 left, 3 right and 4 bottom, with 0 when there is no overlap; the
		// other is pushed until the centres are 20 apart, the sum of the half widths.
		Assert.Equal(side, FPCollision.SolidAABB(solid, box, other, box));
		Assert.Equal(new Vector2(pushedX, pushedY), other.position);
	}

	[Theory]
	[InlineData(1100, false, 2.75f)]
	[InlineData(1000, false, 3)]
	[InlineData(900, true, 2.75f)]
	[InlineData(1100, true, 3)]
	public void ScrollTriggerActsOnlyPastItsSide(float playerX, bool enterFromRight, float speed)
	{
		Stage.New();
		FPCamera camera = Stage.Camera(Stage.Player(playerX, 0));
		camera.parallaxLayers[1].xMoveSpeed = 3;
		BGScrollTrigger trigger = Stage.Place<BGScrollTrigger>(1000, 0);
		trigger.scrollSpeed = new Vector2(4, 0);
		trigger.transitionSpeed = 0.5f;
		trigger.enterFromRight = enterFromRight;
		Stage.Run(1);
		// It eases from 3 toward 2 only when enterFromRight is false and the player is right of
		// 1000, or when it is true and the player is left; a player at exactly 1000 is not past.
		Assert.Equal(speed, camera.parallaxLayers[1].xMoveSpeed);
	}

	[Fact]
	public void MetronomeIsSilentFarFromTheCamera()
	{
		Stage.New();
		AudioSource speaker = Stage.Place<AudioSource>(0, 0);
		speaker.gameObject.AddComponent<FPAudio>();
		// The camera follows a player at 2000, far from the metronome, so two full cycles stay
		// silent.
		Stage.Camera(Stage.Player(2000, 0));
		MetronomePlatform metronome = Stage.Place<MetronomePlatform>(400, 300);
		metronome.amplitude = 96;
		metronome.platformSpeed = 2;
		metronome.chainSprites = new FPChildSprite[0];
		Stage.Run(360);
		Assert.Empty(speaker.played);
	}

	[Theory]
	[InlineData(-34, 0)]
	[InlineData(34, 0)]
	[InlineData(0, -20)]
	public void SolidPulleyStopsPlayersAtItsSidesAndBelow(float x, float y)
	{
		Stage.New();
		// Half widths 8 + 32 = 40, so a player at ±34 overlaps a side by 6; from below, 16 + 8 =
		// 24 against 20 gives an overlap of 4.
		FPPlayer player = Stage.Player(864 + x, 32 + y);
		player.velocity = new Vector2(5, 5);
		player.groundVel = 5;
		PulleyPlatform pulley = Stage.Place<PulleyPlatform>(800, 0);
		pulley.tag = "Terrain Solid";
		pulley.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(64, 16);
		pulley.amplitudeX = 64;
		pulley.amplitudeY = 32;
		Stage.Run(1);
		// A side hit zeroes x velocity and groundVel; a hit from below zeroes only y velocity.
		Assert.Equal(y == 0 ? new Vector2(0, 5) : new Vector2(5, 0), player.velocity);
		Assert.Equal(y == 0 ? 0 : 5, player.groundVel);
	}

	[Fact]
	public void RiderWeightSpeedsThePulleyOnTheFirstQuarterOfItsArc()
	{
		// A ridden pulley ends up at a smaller x after 40 frames than an empty one.
		Assert.True(PulleyXAfter40Frames(true) < PulleyXAfter40Frames(false));
	}

	private static float PulleyXAfter40Frames(bool ridden)
	{
		Stage.New();
		FPPlayer player = Stage.Player(0, 500);
		PulleyPlatform pulley = Stage.Place<PulleyPlatform>(0, 0);
		Collider2D collider = pulley.gameObject.AddComponent<BoxCollider2D>();
		pulley.amplitudeX = 64;
		pulley.amplitudeY = 32;
		pulley.weightForce = 2;
		// A null ground collider leaves the pulley unridden.
		player.colliderGround = ridden ? collider : null;
		Stage.Run(40);
		return pulley.position.x;
	}
}
