// Builds one stage as a level designer would in the editor, runs its frames as the engine would,
// moves the player onto each object as the player would get there, and prints what each one does.
using System;
using UnityEngine;

// Builds one stage in a fresh scene, then steps its frames and prints each object's state after
// scripted player moves. Place puts every object in the scene, so its behaviours join the frame
// run in creation order. Each Run frame calls Start on new active behaviours, then every Update,
// then every LateUpdate. The player is moved only by setting its fields between Run calls. Results
// are read back through FPStage.ForEach, object positions and the audio source's played list.
Scene.Clear();
// FPStage comes first so that its Update sets deltaTime before any later behaviour's Update reads
// it in the same frame. With Time.deltaTime at 1/60, deltaTime is 1 a frame.
Place<FPStage>("Stage", 0, 0);
// The AudioSource goes on before FPAudio, because FPAudio's Start finds it with GetComponent.
// PlaySfx reaches it only after that Start has run.
AudioSource speaker = Place<AudioSource>("Audio", 0, 0);
speaker.gameObject.AddComponent<FPAudio>();

FPPlayer player = Place<FPPlayer>("Player", -400, 0);
player.hbTouch = Box(-8, 16, 8, -16);
FPCamera stageCamera = Place<FPCamera>("Camera", 0, 0);
stageCamera.targetPlayer = player;
// This must be set before the first frame, as the camera's LateUpdate reads its Length. Factors 1,
// 1/2 and 1/3 make the farther layers follow the camera less.
stageCamera.parallaxLayers = new FPParallaxLayer[3];
for (int i = 0; i < 3; i++)
{
	stageCamera.parallaxLayers[i] = new FPParallaxLayer { xFactor = 1f / (i + 1), yFactor = 1f / (i + 1) };
}
MeteorRoller roller = Place<MeteorRoller>("Meteor Roller", 2000, 0);
roller.hbWeakpoint = Box(-12, 12, 12, -12);
// No other splash exists when this one starts, so it becomes list[0] of its type, and
// CreateStageObject copies list[0] when no splash has ended. With no velocity or parent, it stays
// at (0, -200) until it ends after 30 frames.
TinySplash firstSplash = Place<TinySplash>("Tiny Splash", 0, -200);

BGScrollTrigger trigger = Place<BGScrollTrigger>("Scroll Trigger", 1000, 0);
trigger.scrollSpeed = new Vector2(4, 2);
trigger.transitionSpeed = 0.5f;

BridgeSpawner bridge = Place<BridgeSpawner>("Bridge", 0, 0);
bridge.width = 64;
bridge.maxTension = 12;
bridge.segments = new FPChildSprite[5];
for (int i = 0; i < 5; i++)
{
	// Each plank is its own prefab object, so no frame runs its FPChildSprite. Its collider is 32
	// wide and 8 high.
	bridge.segments[i] = Prefab("Plank", Art("plank0"), 32);
}
bridge.frames = new[] { Art("plank0"), Art("plank1"), Art("plank2") };
bridge.animateOnStep = true;

MetronomePlatform metronome = Place<MetronomePlatform>("Metronome", 400, 300);
metronome.amplitude = 96;
metronome.platformSpeed = 2;
metronome.sfxMetronome = new AudioClip { name = "tick" };
metronome.chainSprites = new FPChildSprite[4];
for (int i = 0; i < 4; i++)
{
	metronome.chainSprites[i] = Prefab("Chain", Art("chain"), 8);
}
metronome.gameObject.AddComponent<SpriteRenderer>().sprite = Art("metronome");
metronome.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(48, 16);

PulleyPlatform pulley = Place<PulleyPlatform>("Pulley", 800, 0);
pulley.tag = "Terrain Solid";
pulley.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(64, 16);
pulley.amplitudeX = 64;
pulley.amplitudeY = 32;
pulley.pulleySpeed = 1;
pulley.weightForce = 2;

RotatingSprite gear = Place<RotatingSprite>("Gear", 600, 200);
gear.rotationSpeed = 5;
gear.angleOffset = 10;

WaterFountain fountain = Place<WaterFountain>("Fountain", 1200, 0);
fountain.hoverSpeed = 3;
fountain.hoverHeight = 4;
fountain.hoverAngleOffset = 90;
fountain.fountainStrength = 0.5f;
fountain.fountainMaxVelocity = 8;
fountain.hbTouch = Box(-24, 96, 24, -16);
WaterFountainBase fountainBase = Place<WaterFountainBase>("Fountain Base", 1200, -40);
fountainBase.spawnOffset = new Vector2(0, 8);
ParentActivator activator = Place<ParentActivator>("Parent Activator", 0, 0);

// Gizmos are drawn before the first Run, when no Start has run yet, as in the editor before play.
// The list is printed at the end.
Scene.DrawGizmos(fountain.gameObject);
// This one frame runs every Start, so each type that registers in Start has its classID before
// ForEach is used.
Run(1);
FPBaseObject found = null;
// ForEach from null starts at the list's beginning, since Array.IndexOf of null gives -1. This
// checks that the first live object of the type is the one placed.
Console.WriteLine("ParentActivator: registered as type " + ParentActivator.classID + "; FPStage.ForEach finds it: " + (FPStage.ForEach(ParentActivator.classID, ref found) && found == activator));

Console.WriteLine("\nPulleyPlatform: arcs of radius 64 about (800, 0) +/- 32, straight runs between, weightForce 2");
Vector2 before = pulley.position;
Run(10);
Console.WriteLine("  empty: platform " + pulley.position + ", moved " + Distance(before, pulley.position) + " in 10 frames");
// The player's box bottom is 16 below its position, so its feet start 4 above the platform's
// position, moving down 3 a frame.
player.position = new Vector2(pulley.position.x, pulley.position.y + 20);
player.velocity = new Vector2(0, -3);
Run(1);
Console.WriteLine("  player falling into its box from above: onGround " + player.onGround + ", velocity " + player.velocity + ", stands at " + player.position + " on the platform at " + pulley.position);
// This names the platform as the player's ground for the ridden runs; it is cleared after the
// loop.
player.colliderGround = pulley.GetComponent<Collider2D>();
for (int step = 0; step < 3; step++)
{
	before = pulley.position;
	Run(10);
	Console.WriteLine("  ridden: platform " + pulley.position + ", moved " + Distance(before, pulley.position) + " in 10 frames; rider " + player.position);
}
player.colliderGround = null;
player.onGround = false;

Console.WriteLine("\nBridgeSpawner: segments spread at x " + Join(bridge.segments, s => s.transform.position.x));
// Here the player's box spans x 8 to 24 and y -8 to 24.
player.position = new Vector2(16, 8);
player.onGround = true;
for (int step = 0; step < 3; step++)
{
	Run(10);
	Console.WriteLine("  player on it at x 16, after " + (step + 1) * 10 + " frames: sag " + Join(bridge.segments, s => s.yOffset) + "; frames " + Join(bridge.segments, s => s.childSprite.sprite.name));
}
player.position = new Vector2(-400, 0);
player.onGround = false;
Run(30);
Console.WriteLine("  player gone, 30 frames later: sag " + Join(bridge.segments, s => s.yOffset) + "; frames " + Join(bridge.segments, s => s.childSprite.sprite.name));

Console.WriteLine("\nMetronomePlatform: swings about (400, 300) by 96, a quarter swing on its LEFT half");
// The box bottom is 16 below the player, so its feet sit at the platform's height.
player.position = new Vector2(metronome.position.x, metronome.position.y + 16);
player.colliderGround = metronome.GetComponent<Collider2D>();
player.onGround = true;
for (int step = 0; step < 6; step++)
{
	Run(30);
	// played.Count counts every clip played through FPAudio.PlaySfx since the scene began.
	Console.WriteLine("  platform " + metronome.position + ", rider " + player.position + ", chain " + Join(metronome.chainSprites, s => s.transform.position) + ", ticks " + speaker.played.Count);
}

Console.WriteLine("\nBGScrollTrigger at x 1000: scroll speed " + trigger.scrollSpeed + ", transition 0.5 a frame");
foreach (float x in new float[] { 1100, 900 })
{
	// The camera moves to the player in LateUpdate. Each layer's x becomes camera x times its
	// factor plus its scroll so far, so at x 1100 the half-factor layer sits at 550 plus scroll.
	player.position = new Vector2(x, 0);
	Run(10);
	Console.WriteLine("  player at x " + x + ", 10 frames: layer speeds " + Join(stageCamera.parallaxLayers, l => new Vector2(l.xMoveSpeed, l.yMoveSpeed)) + ", layers at " + Join(stageCamera.parallaxLayers, l => l.position));
}

Console.WriteLine("\nWaterFountain at (1200, 0), bobbing by 4: now at " + fountain.position);
// The fountain's touch box spans x 1176 to 1224 and the player's spans 1292 to 1308, so the boxes
// are apart.
player.position = new Vector2(1300, 40);
player.velocity = new Vector2(0, 0);
Run(1);
Console.WriteLine("  player beside it at x 1300: velocity " + player.velocity);
// The player's box now spans x 1192 to 1208 and y 24 to 56, inside the fountain's x 1176 to 1224
// and y -16 to 96 before its bob. The roller's weak point at 1190 spans x 1178 to 1202.
player.position = new Vector2(1200, 40);
player.currentAnimation = "Jumping";
player.onGround = true;
player.groundVel = 2;
player.jumpAbilityFlag = true;
player.boostCount = 2;
roller.position = new Vector2(1190, 0);
roller.onGround = true;
roller.groundVel = -1;
Run(1);
Console.WriteLine("  player in it, jumping on the ground: animation " + player.currentAnimation + ", onGround " + player.onGround + ", velocity " + player.velocity + ", jump ability " + player.jumpAbilityFlag + ", boosts " + player.boostCount);
Run(20);
Console.WriteLine("  20 frames on: player velocity " + player.velocity + ", roller velocity " + roller.velocity + ", fountain at " + fountain.position + ", live splashes " + CountSplashes());
// CreateStageObject takes the first ended object with Array.Find, so firstSplash, as list[0], is
// reused before any later copy.
Console.WriteLine("  the scene's first splash ended after 30 frames and was handed out again: " + firstSplash.gameObject.activeSelf + ", at " + firstSplash.position);
player.position = new Vector2(-400, 0);
roller.position = new Vector2(2000, 0);
// Each splash ends 30 frames after it is handed out, so 40 frames ends every splash alive when
// this run starts.
Run(40);
Console.WriteLine("  both gone, 40 frames on: live splashes " + CountSplashes() + " (WaterFountainBase's alone: one made a frame, each ending after 30)");

// platformTimer adds deltaTime every frame since FPStage's Start, and 364 frames have run by here.
Console.WriteLine("\nRotatingSprite: " + gear.transform.rotation.eulerAngles.z + " degrees after " + FPStage.platformTimer + " frames at 5 a frame from 10");
// FPStage.Update ignores state, so platformTimer keeps counting while paused.
FPStage.state = FPStageState.STATE_PAUSED;
Run(10);
Console.WriteLine("  paused 10 frames: " + gear.transform.rotation.eulerAngles.z);
FPStage.state = FPStageState.STATE_RUNNING;
Run(10);
Console.WriteLine("  running 10 frames: " + gear.transform.rotation.eulerAngles.z);

Console.WriteLine("\nGizmos as the editor drew them before play, with the fountain selected:");
Console.WriteLine("  " + string.Join("\n  ", Gizmos.drawn));

T Place<T>(string name, float x, float y) where T : Component
{
	GameObject obj = new GameObject(name);
	obj.transform.position = new Vector3(x, y, 0);
	return obj.AddComponent<T>();
}

FPChildSprite Prefab(string name, Sprite sprite, float width)
{
	// A prefab's behaviours stay out of Scene.behaviours, so no frame runs them until Instantiate
	// copies the object.
	GameObject obj = new GameObject(name, true);
	FPChildSprite child = obj.AddComponent<FPChildSprite>();
	child.childSprite = obj.AddComponent<SpriteRenderer>();
	child.childSprite.sprite = sprite;
	obj.AddComponent<BoxCollider2D>().size = new Vector2(width, 8);
	return child;
}

Sprite Art(string name)
{
	return new Sprite { name = name, rect = new Rect { width = 48, height = 16 } };
}

FPHitBox Box(float left, float top, float right, float bottom)
{
	// Edges are offsets from the owner's position: Box(-8, 16, 8, -16) on an object at (100, 0)
	// covers x 92 to 108 and y -16 to 16.
	return new FPHitBox { left = left, top = top, right = right, bottom = bottom, enabled = true, visible = true };
}

void Run(int frames)
{
	for (int i = 0; i < frames; i++)
	{
		Scene.RunFrame();
	}
}

int CountSplashes()
{
	int count = 0;
	FPBaseObject splash = null;
	// ForEach steps on from the last object found, and returns false with splash null after the
	// last live one, which ends the loop.
	while (FPStage.ForEach(TinySplash.classID, ref splash))
	{
		count++;
	}
	return count;
}

string Distance(Vector2 from, Vector2 to)
{
	// This gives the straight-line distance with at most one decimal, in invariant culture: (0, 0)
	// to (3, 4) gives "5".
	return MathF.Sqrt((to.x - from.x) * (to.x - from.x) + (to.y - from.y) * (to.y - from.y)).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
}

string Join<T>(T[] items, Func<T, object> show)
{
	// Floats print with at most two decimals, so 1/3 shows as 0.33. Vectors ignore the format and
	// print through their own ToString, which also rounds to two.
	return string.Join(" ", Array.ConvertAll(items, item => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", show(item))));
}
