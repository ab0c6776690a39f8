using UnityEngine;

/// <summary>
/// Small object helpers of the menus: SearchObject finds the object of that name at or below a
/// parent, depth first (MyPageMotionControl finds the weapon holders of a model with it).
/// </summary>
public static class UT
{
	public static GameObject SearchObject(GameObject parent, string name)
	{
		if (parent.name == name) return parent;
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			GameObject found = SearchObject(parent.transform.GetChild(i).gameObject, name);
			if (found != null) return found;
		}
		return null;
	}
}
