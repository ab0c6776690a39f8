/*
 * Attaches one public model number to a Unity game object.
 */
using UnityEngine;

public class MyPage_ColliderParam : MonoBehaviour {

	public int	_modelNo;
}
