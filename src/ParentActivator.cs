using UnityEngine;

/// <summary>
/// Registers its own object type and adds no behaviour of its own.
/// </summary>
public class ParentActivator : FPBaseObject
{
	public static int classID;

	// Start is called before the first frame update
	void Start()
    {
        base.Start();

        classID = FPStage.RegisterObjectType(gameObject, GetType().Name);
        this.objectID = classID;
    }
}
