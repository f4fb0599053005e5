using System;
using UnityEngine;

public enum FPStageState
{
	STATE_RUNNING,
	STATE_PAUSED
}

/// <summary>
/// The running stage: frame time, the shared platform timer, its state, and its stage objects by type.
/// </summary>
public class FPStage : MonoBehaviour
{
	public static FPStageState state;
	public static float deltaTime;
	public static float platformTimer;
	private static FPObjectPool[] objectPools = new FPObjectPool[0];

	// Start is called before the first frame update
	void Start()
	{
		// A new stage keeps each type's id, so a classID left from an earlier stage finds nothing.
		for (int i = 0; i < objectPools.Length; i++)
		{
			objectPools[i].list = new FPBaseObject[0];
		}
		state = FPStageState.STATE_RUNNING;
		platformTimer = 0;
	}

	void Update()
	{
		// Time runs in 1/60 s units: 1 a frame at 60 fps.
		deltaTime = Time.deltaTime * 60;
		platformTimer += deltaTime;
	}

	public static int RegisterObjectType(GameObject obj, string name)
	{
		int index = Array.FindIndex(objectPools, pool => pool.name == name);
		if (index < 0)
		{
			index = objectPools.Length;
			Array.Resize(ref objectPools, index + 1);
			objectPools[index].name = name;
			objectPools[index].list = new FPBaseObject[0];
		}
		int count = objectPools[index].list.Length;
		Array.Resize(ref objectPools[index].list, count + 1);
		objectPools[index].list[count] = obj.GetComponent<FPBaseObject>();
		return index + 1;
	}

	// Steps obj to the type's next live object; false, with obj null, after the last.
	public static bool ForEach(int classID, ref FPBaseObject obj)
	{
		if (classID > 0 && classID <= objectPools.Length)
		{
			FPBaseObject[] list = objectPools[classID - 1].list;
			for (int i = Array.IndexOf(list, obj) + 1; i < list.Length; i++)
			{
				if (list[i].gameObject.activeSelf)
				{
					obj = list[i];
					return true;
				}
			}
		}
		obj = null;
		return false;
	}

	// Hands out an ended object of the type again, or else a copy of its first one.
	public static FPBaseObject CreateStageObject(int classID, float x, float y)
	{
		FPBaseObject[] list = objectPools[classID - 1].list;
		FPBaseObject obj = Array.Find(list, item => !item.gameObject.activeSelf);
		if (obj == null)
		{
			obj = Instantiate(list[0]);
		}
		obj.gameObject.SetActive(true);
		obj.position.x = x;
		obj.position.y = y;
		obj.transform.position = new Vector3(x, y, obj.transform.position.z);
		return obj;
	}
}
