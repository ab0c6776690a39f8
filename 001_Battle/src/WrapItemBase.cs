/*
 * Attaches to a list item a single index, its position in the user data.
 */
using UnityEngine;

public class WrapItemBase : MonoBehaviour
{
	public int			index;		//ユーザーデータ内のindex番号

}
