/*
 * Runs each stage object on a fresh stage and checks what it does over whole frames: to itself, to
 * players and rollers, to the camera's parallax layers, to a recording speaker and to the gizmo
 * log. Each test calls Stage.New, places and sets up its objects, then alternates Stage.Run with
 * asserts. Frame counts therefore matter, since every expected number holds only after exactly
 * that many frames since the stage was made.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job: each stage object run through the engine's frames.
/// </summary>
public class JobTests
{
	[Fact]
	public void ScrollTriggerEasesEveryLayerButTheFirstWhileThePlayerIsPast()
	{
		Stage.New();
		FPCamera camera = Stage.Camera(Stage.Player(1100, 0));
		// The player at 1100 is right of the trigger at 1000, the side on which RuleTests shows
		// the trigger acting when enterFromRight is false.
		BGScrollTrigger trigger = Stage.Place<BGScrollTrigger>(1000, 0);
		trigger.scrollSpeed = new Vector2(4, 2);
		trigger.transitionSpeed = 0.5f;
		Stage.Run(2);
		// The expected values fit a change of 0.25 a frame toward (2, 1): both speeds go 0, then
		// 0.25, then 0.5 over the two frames.
		Assert.Equal(new Vector2(0.5f, 0.5f), new Vector2(camera.parallaxLayers[1].xMoveSpeed, camera.parallaxLayers[1].yMoveSpeed));
		Stage.Run(10);
		// At 0.25 a frame, x needs eight frames to reach 2, so after twelve frames both axes have
		// settled at (2, 1).
		Assert.Equal(new Vector2(2, 1), new Vector2(camera.parallaxLayers[1].xMoveSpeed, camera.parallaxLayers[1].yMoveSpeed));
		// Layer 0 is never eased and keeps its zero speed.
		Assert.Equal(0, camera.parallaxLayers[0].xMoveSpeed);
	}

	[Fact]
	public void BridgeSagsDeepestUnderTheGroundedPlayerAndStepsItsFrames()
	{
		Stage.New();
		FPPlayer player = Stage.Player(0, 8);
		player.onGround = true;
		BridgeSpawner bridge = Stage.Place<BridgeSpawner>(0, 0);
		bridge.width = 64;
		bridge.maxTension = 12;
		// Five segments are expected 32 apart and centred on the bridge's x of 0, which is also
		// the player's x.
		bridge.segments = new[] { Stage.Segment(), Stage.Segment(), Stage.Segment(), Stage.Segment(), Stage.Segment() };
		bridge.frames = new[] { new Sprite(), new Sprite(), new Sprite() };
		bridge.animateOnStep = true;
		Stage.Run(30);
		Assert.Equal(new float[] { -64, -32, 0, 32, 64 }, bridge.segments.Select(s => s.transform.position.x));
		float[] sag = bridge.segments.Select(s => s.yOffset).ToArray();
		// The middle segment, the one under the grounded player, sags deepest, by about 10.35 with
		// maxTension 12.
		Assert.Equal(2, Array.IndexOf(sag, sag.Min()));
		Assert.InRange(sag[2], -10.4f, -10.3f);
		// The two end segments cancel out, so the sag is even on both sides.
		Assert.Equal(0, sag[0] + sag[4], 3);
		// Each segment's frame index runs 0, 1, 2, 1, 0, so the middle shows the last of the three
		// frames and the ends show the first.
		Assert.Equal(new[] { 0, 1, 2, 1, 0 }, bridge.segments.Select(s => Array.IndexOf(bridge.frames, s.childSprite.sprite)));

		// Once the player is off the ground, 60 frames bring every segment back to within 0.01 of
		// level.
		player.onGround = false;
		Stage.Run(60);
		Assert.All(bridge.segments, s => Assert.InRange(s.yOffset, -0.01f, 0.01f));
	}

	[Fact]
	public void MetronomeSwingsShortOnItsHalfTicksOnceACycleAndCarriesItsRider()
	{
		Stage.New();
		AudioSource speaker = Stage.Place<AudioSource>(0, 0);
		// The speaker logs each clip it plays in played, which the asserts count.
		speaker.gameObject.AddComponent<FPAudio>();
		FPPlayer player = Stage.Player(400, 220);
		// The camera follows a player near the metronome; RuleTests shows that a camera far away
		// keeps it silent.
		Stage.Camera(player);
		MetronomePlatform metronome = Stage.Place<MetronomePlatform>(400, 300);
		metronome.amplitude = 96;
		metronome.platformSpeed = 2;
		metronome.sfxMetronome = new AudioClip();
		metronome.chainSprites = new[] { Stage.Segment(), Stage.Segment(), Stage.Segment() };
		// Giving the player the metronome's own collider as its ground is what makes it a rider.
		player.colliderGround = metronome.gameObject.AddComponent<BoxCollider2D>();
		// One frame is run first so that the loop compares steps from frame 2 on.
		Stage.Run(1);
		float shortSwing = 0, fullSwing = 0;
		for (int frame = 2; frame <= 180; frame++)
		{
			Vector2 platform = metronome.position, rider = player.position;
			Stage.Run(1);
			// The rider moves by exactly the platform's step on both axes; a platform step of (3,
			// -1) takes the rider from (400, 220) to (403, 219).
			Assert.Equal(new Vector2(rider.x + metronome.position.x - platform.x, rider.y + metronome.position.y - platform.y), player.position);
			// Frames before 90 swing only about 18 from the pivot x of 400, and later frames about
			// 67, with amplitude 96.
			if (frame < 90)
			{
				shortSwing = Math.Max(shortSwing, Math.Abs(metronome.position.x - 400));
			}
			else
			{
				fullSwing = Math.Max(fullSwing, Math.Abs(metronome.position.x - 400));
			}
		}
		Assert.InRange(shortSwing, 17, 19);
		Assert.InRange(fullSwing, 66, 68);
		// The chain runs from the platform, through the midpoint, to the pivot at (400, 300).
		Assert.Equal((Vector2)metronome.chainSprites[0].transform.position, metronome.position);
		Assert.Equal(new Vector2((metronome.position.x + 400) / 2, (metronome.position.y + 300) / 2), metronome.chainSprites[1].transform.position);
		Assert.Equal(new Vector2(400, 300), metronome.chainSprites[2].transform.position);
		// One tick in the first 180 frames and a second by 360 frames means one tick a cycle.
		Assert.Single(speaker.played);
		Stage.Run(180);
		Assert.Equal(2, speaker.played.Count);
	}

	[Fact]
	public void PulleyRunsHalfCirclesAndStraightRunsAndLandsAndCarriesItsRider()
	{
		Stage.New();
		FPPlayer player = Stage.Player(0, 500);
		PulleyPlatform pulley = Stage.Place<PulleyPlatform>(800, 0);
		pulley.tag = "Terrain Solid";
		// Tagged "Terrain Solid" with a 64 by 16 collider, the pulley both blocks players and can
		// be landed on.
		pulley.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(64, 16);
		pulley.amplitudeX = 64;
		pulley.amplitudeY = 32;
		pulley.pulleySpeed = 1;
		pulley.weightForce = 1;
		Stage.Run(1);
		// One frame puts it at the pivot (800, 0) plus (amplitudeX, amplitudeY).
		Assert.Equal(new Vector2(864, 32), pulley.position);
		Stage.Run(179);
		// After 180 more frames, x is 800 - 64; the next 63 frames take y from 30 to -33, one unit
		// a frame at pulleySpeed 1.
		Assert.Equal(new Vector2(736, 30), pulley.position);
		Stage.Run(63);
		Assert.Equal(new Vector2(736, -33), pulley.position);

		player.position = new Vector2(pulley.position.x, pulley.position.y + 20);
		player.velocity.y = -3;
		Stage.Run(1);
		Assert.True(player.onGround);
		Assert.Equal(0, player.velocity.y);
		// 24 is half the collider's 16 height plus the 16 that the player's hit box reaches below
		// its centre.
		Assert.Equal(pulley.position.y + 24, player.position.y);
		// Riding with weightForce 1 moves the pulley off -33, and the rider stays 24 above it.
		player.colliderGround = pulley.GetComponent<Collider2D>();
		Stage.Run(30);
		Assert.NotEqual(-33, pulley.position.y);
		Assert.Equal(new Vector2(pulley.position.x, pulley.position.y + 24), player.position);
	}

	[Fact]
	public void RotatingSpriteTurnsWithinACircleUnlessPaused()
	{
		Stage.New();
		RotatingSprite sprite = Stage.Place<RotatingSprite>(0, 0);
		sprite.angleOffset = 10;
		sprite.rotationSpeed = 150;
		Stage.Run(3);
		// 10 + 3 x 150 = 460, which wraps to 100.
		Assert.Equal(100, sprite.transform.rotation.eulerAngles.z);
		FPStage.state = FPStageState.STATE_PAUSED;
		Stage.Run(3);
		// While the stage is paused, the angle does not change.
		Assert.Equal(100, sprite.transform.rotation.eulerAngles.z);
		FPStage.state = FPStageState.STATE_RUNNING;
		sprite.rotationSpeed = -150;
		Stage.Run(1);
		// 100 - 150 = -50, which wraps to 310.
		Assert.Equal(310, sprite.transform.rotation.eulerAngles.z);
	}

	[Fact]
	public void FountainLiftsPlayersAndRollersInItsBoxAndSplashesThem()
	{
		Stage.New();
		Stage.Place<TinySplash>(0, -500);
		FPPlayer player = Stage.Player(1200, 40);
		player.currentAnimation = "Jumping";
		player.state = player.State_Lilac_DivekickPt2;
		player.onGround = true;
		player.groundVel = 2;
		// These flags and the boost count are set so the asserts below can show that the fountain
		// clears them.
		player.jumpReleaseFlag = player.jumpAbilityFlag = true;
		player.boostCount = 2;
		// At 1300 this player is outside the box, which spans 24 either side of 1200, so its
		// velocity stays zero.
		FPPlayer beside = Stage.Player(1300, 40);
		MeteorRoller roller = Stage.Place<MeteorRoller>(1190, 0);
		roller.hbWeakpoint = Stage.Box(-12, 12, 12, -12);
		roller.onGround = true;
		roller.groundVel = -1;
		WaterFountain fountain = Stage.Place<WaterFountain>(1200, 0);
		fountain.hoverHeight = 4;
		fountain.hoverAngleOffset = 90;
		fountain.fountainStrength = 0.5f;
		fountain.fountainMaxVelocity = 8;
		// The touch box reaches 24 to each side, 96 up and 16 down from the fountain.
		fountain.hbTouch = Stage.Box(-24, 96, 24, -16);
		Stage.Run(1);
		// A y of 4 equals hoverHeight when hoverAngleOffset is 90, in both position and transform.
		Assert.Equal(4, fountain.position.y);
		Assert.Equal(4, fountain.transform.position.y);
		Assert.Equal("Spring", player.currentAnimation);
		Assert.Equal(player.State_InAir, player.state);
		Assert.False(player.onGround || player.jumpReleaseFlag || player.jumpAbilityFlag);
		Assert.Equal(0, player.boostCount);
		// x keeps the ground speed (2 for the player, -1 for the roller), and y is set to
		// fountainStrength 0.5.
		Assert.Equal(new Vector2(2, 0.5f), player.velocity);
		Assert.Equal(new Vector2(-1, 0.5f), roller.velocity);
		Assert.False(roller.onGround);
		Assert.Equal(new Vector2(0, 0), beside.velocity);
		Stage.Run(1);
		// On the second frame there is one parented splash each, for the player and then the
		// roller.
		Assert.Equal(new FPBaseObject[] { player, roller }, Stage.All(TinySplash.classID).Select(s => ((TinySplash)s).parentObject).Where(p => p != null));
		Stage.Run(30);
		// 32 frames at 0.5 would reach 16, so the player's rise is held at fountainMaxVelocity 8.
		Assert.Equal(8, player.velocity.y);
		Assert.Equal(4, roller.velocity.y);
	}

	[Fact]
	public void FountainBaseMakesOneRisingUnparentedSplashAFrame()
	{
		Stage.New();
		TinySplash first = Stage.Place<TinySplash>(0, -500);
		WaterFountainBase fountainBase = Stage.Place<WaterFountainBase>(100, 0);
		fountainBase.spawnOffset = new Vector2(0, 8);
		Stage.Run(2);
		TinySplash splash = (TinySplash)Assert.Single(Stage.All(TinySplash.classID), s => s != first);
		Assert.Null(splash.parentObject);
		// A y velocity of 1 to 6 means a yOffset of 0 to 10; with a velocity of 2 the splash is
		// made at 10 and rises to 12, which is 3 x 2 + 6.
		Assert.InRange(splash.velocity.y, 1, 6);
		// Made at 8 + yOffset with velocity yOffset / 2 + 1, then one frame's rise.
		Assert.Equal(3 * splash.velocity.y + 6, splash.position.y, 3);
		Assert.Equal(100 + 3 * splash.velocity.x, splash.position.x, 3);
		Stage.Run(1);
		// The count is the placed splash plus one splash a frame.
		Assert.Equal(3, Stage.All(TinySplash.classID).Count);
	}

	[Fact]
	public void ParentActivatorIsFoundByItsType()
	{
		Stage.New();
		ParentActivator activator = Stage.Place<ParentActivator>(0, 0);
		Stage.Run(1);
		Assert.Equal(new FPBaseObject[] { activator }, Stage.All(ParentActivator.classID));
	}

	[Fact]
	public void GizmosDrawEachObjectAndTheSelectedVisibleFountainBox()
	{
		Stage.New();
		Stage.Place<BGScrollTrigger>(0, 0);
		BridgeSpawner bridge = Stage.Place<BridgeSpawner>(0, 0);
		bridge.segments = new[] { Stage.Segment(), Stage.Segment(), Stage.Segment() };
		Stage.Place<MetronomePlatform>(0, 0).gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		Stage.Place<PulleyPlatform>(0, 0);
		WaterFountain fountain = Stage.Place<WaterFountain>(0, 0);
		fountain.hbTouch = Stage.Box(-24, 96, 24, -16);
		// With nothing selected, each log entry's type name before ':' is grouped and counted, and
		// the fountain draws nothing.
		Scene.DrawGizmos(null);
		Assert.Equal(new[] { "BGScrollTrigger 1", "BridgeSpawner 4", "MetronomePlatform 11", "PulleyPlatform 18" }, Gizmos.drawn.GroupBy(s => s.Split(':')[0]).Select(g => g.Key + " " + g.Count()));
		Gizmos.drawn.Clear();
		Scene.DrawGizmos(fountain.gameObject);
		// A selected fountain with a visible box draws that box as four lines.
		Assert.Equal(4, Gizmos.drawn.Count(s => s.StartsWith("WaterFountain: line")));
		Gizmos.drawn.Clear();
		fountain.hbTouch.visible = false;
		Scene.DrawGizmos(fountain.gameObject);
		// Hiding the box stops all fountain drawing, even while it is selected.
		Assert.DoesNotContain(Gizmos.drawn, s => s.StartsWith("WaterFountain"));
	}
}
