/*
 * Declares the shared vocabulary of the stage code. It holds a parameterless state delegate and
 * enums for activation, item boxes, chests, platforms, dialog, characters, facing, explosions and
 * game mode. It also holds structs for hitboxes, menu and player input and object pools, plus the
 * base object class. FPBaseObject keeps a 2D position, copies it from the transform in Start and
 * writes it back in LateUpdate. Subclasses therefore move position in Update, and the transform
 * catches up later in the same frame.
 */
using System;
using UnityEngine;

public delegate void FPObjectState();
public enum FPActivationMode
{
	NEVER_ACTIVE,
	ALWAYS_ACTIVE,
	XY_RANGE,
	X_RANGE,
	Y_RANGE,
	XY_INVERT
}

public enum FPItemBoxTypes
{
	BOX_PETALS,
	BOX_CRYSTALS,
	BOX_CRYSTALRING,
	BOX_CRATE,
	BOX_WOODSHIELD,
	BOX_EARTHSHIELD,
	BOX_WATERSHIELD,
	BOX_FIRESHIELD,
	BOX_METALSHIELD,
	BOX_INVINCIBILITY,
	BOX_1UP,
	BOX_BOMB
}
public enum FPItemFloatingBoxTypes
{
	BOX_PETALS,
	BOX_CRYSTALS,
	BOX_CRYSTALRING,
	BOX_CRATE,
	BOX_WOODSHIELD,
	BOX_EARTHSHIELD,
	BOX_WATERSHIELD,
	BOX_FIRESHIELD,
	BOX_METALSHIELD,
	BOX_1UP
}
public enum FPItemChestTypes
{
	CHEST_COMMON,
	CHEST_FANCY,
	CHEST_OLD
}
public enum FPItemChestContent
{
	CRYSTALS,
	PETALS,
	GOLD_GEM,
	POWERUP,
	AUDIO_LOG
}

public enum FPPlatformTypes
{
	LINEAR,
	CIRCULAR,
	PENDULUM
}

public enum DialogCharacter
{
	/// <summary>
	/// Because NONE is 0, an unassigned field of this enum reads as NONE.
	/// </summary>
	NONE = 0,
	AAA,
	ANNOUNCER,
	ASKAL,
	CAROL,
	CORDELIA,
	CORY,
	DAIL,
	GONG,
	KALAW,
	LILAC,
	MAGISTER,
	MERGA,
	MILLA,
	NEERA,
	NPC_NEWS,
	NPC_PARK,
	PANGU,
	SERPENTINE,
	SPADE,
	SYNTAX,
	ZAO
}
public enum DialogBoxType
{
	NO_PORTRAIT,
	PORTRAIT,
	TEXT_ONLY
}
public enum FPCharacterID
{
	LILAC,
	CAROL,
	BIKECAROL,
	MILLA,
	NEERA
}

public enum FPDirection
{
	FACING_LEFT,
	FACING_RIGHT
}

public enum FPExplodeType
{
	NONE,
	EXPLOSION,
	SMOKEBLAST,
	WHITEBURST,
	EGGBOMB
}

public enum FPGameMode
{
	ADVENTURE = 0,
	CLASSIC = 1,
}
/// <summary>
/// Edges are offsets from the owner's position; WaterFountain, for one, adds them to its transform
/// position when drawing the box.
/// </summary>
[Serializable]
public struct FPHitBox
{
	public float left;
	public float top;
	public float right;
	public float bottom;
	public bool enabled;
	public bool visible;
}

public struct FPMenuInput
{
	public float[] autoTimer;
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool upHold;
	public bool downHold;
	public bool leftHold;
	public bool rightHold;
	public bool jumpPress;
	public bool jumpHold;
	public bool attackPress;
	public bool attackHold;
	public bool specialPress;
	public bool specialHold;
	public bool guardPress;
	public bool guardHold;
	public bool confirm;
	public bool cancel;
}

[Serializable]
public struct FPObjectPool
{
	public string name;
	public FPBaseObject[] list;
	public FPBaseObject[] activeList;
	public int[] stageListPos;
	public int activeListSize;
	public int poolSize;
	public int tempBufferSize;
	public int tempBufferPos;
	public int totalObjectCount;
}

public struct FPPlayerInput
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool jumpPress;
	public bool jumpHold;
	public bool attackPress;
	public bool attackHold;
	public bool specialPress;
	public bool specialHold;
	public bool guardPress;
	public bool guardHold;
	public bool confirm;
	public bool cancel;
}

/// <summary>
/// Base of every stage object: its place, its angle in degrees and its type's id.
/// </summary>
public class FPBaseObject : MonoBehaviour
{
	public Vector2 position;
	public float angle;
	public int objectID;

	/// <summary>
	/// The subclasses shown declare their own Start, call this one and then register their type.
	/// </summary>
	protected void Start()
	{
		// The transform's z is dropped here, since position holds only x and y.
		this.position = transform.position;
	}

	// The transform follows position each frame.
	protected void LateUpdate()
	{
		// The transform keeps its own z, and only x and y come from position.
		transform.position = new Vector3(this.position.x, this.position.y, transform.position.z);
	}
}
