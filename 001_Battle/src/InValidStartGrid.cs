/*
 * At startup, walks each child transform and asks GridManager to map that child's world position
 * to a grid position.
 */
using UnityEngine;
using GridInput;
using brivovio;

public class InValidStartGrid : TBmonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		for ( int i = 0 ; i < this.transform.childCount; i++)
		{
			Transform trans = this.transform.GetChild(i);
			if ( trans != null ) 
			{
				Vector3 pos;
				if ( GridManager.Instance.GetWorldToGridMap(trans.position, out pos))
				{
				}
			}
		}
	}
	
}
