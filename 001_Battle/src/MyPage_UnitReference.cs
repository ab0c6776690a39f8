/*
 * Forces this object's local position, rotation and scale to the inspector offsets every frame
 * after Update. Once SetShadowRotation has run, it also holds a named shadow child at a fixed
 * world rotation.
 */
using UnityEngine;

public class MyPage_UnitReference : MonoBehaviour {
	
	//ポジション微調整
	public Vector3	_offsetPos;	
	
	//角度微調整
	public Vector3	_offsetEuler;
	
	//スケール微調整
	public Vector3	_offsetScele;
	
	public int		_area;
	
	protected Quaternion	_shadowRotation;	
	protected Transform		_shadow;

	public	int			_modelNo;
	
	protected	bool	_initialize = false;
	
	void	LateUpdate()
	{
		transform.localPosition	= _offsetPos;
		transform.localRotation = Quaternion.Euler(_offsetEuler);
		transform.localScale		= _offsetScele;
		
		// Until SetShadowRotation runs, or if it found no shadow, only the offsets are applied.
		if( _initialize && _shadow != null )
		{
			_shadow.rotation = _shadowRotation;
		}
	}
	
	public void SetShadowRotation( Quaternion quat )
	{
		_initialize = true;
		_shadowRotation = quat;
		
		Transform	refTransForm	= transform.GetChild(0);
		Transform	roomTrunsForm	= refTransForm.Find("reference");
		
		_shadow = roomTrunsForm.Find("pr_com_roomshadow_01(Clone)");
	}
	
}
