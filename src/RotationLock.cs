/*
 * Stores up to two transforms, filling the first empty slot. LockRotation resets their rotation to
 * identity, except on objects in layer 1.
 */
using UnityEngine;

public class RotationLock : NpcController {

	Transform[] transformList = new Transform[2];

	internal void AddTransform (Transform trans) 
	{
		for (int i = 0; i < transformList.Length; i++)
		{
			if (transformList[i] == null)
			{
				transformList[i] = trans;
				break;
			}
		}
	}

	internal void LockRotation ()
	{
		for (int i = 0; i < transformList.Length; i++)
		{
			if (transformList[i] != null && transformList[i].gameObject.layer != 1)
			{
				transformList[i].rotation = Quaternion.AngleAxis(0, Vector3.forward);
			}
		}
	}
}
