/*
 * Holds shared connection settings, including the host used when no access URL is set.
 */
using UnityEngine;

public class WWWClientConfig
{	
	// 設定周りはこのコードに統一。各サーバーでは上に合わせる。
	public const	bool	ENABLE_ENCRYPT	= true;								// 暗号通信のフラグ（汎用フラグ）
	public const	string	HOST_NAME		= "http://game.example";		// ホスティング向け
	public	static	readonly	string	HOST_FILENAME	= "game";			// ホスティング向け（game.php、game.txt）
}
