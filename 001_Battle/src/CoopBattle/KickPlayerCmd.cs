/*
 * Sends a kick request for the given player ID, silently discarding any exception the sender
 * throws.
 */
using System;

namespace CoopBattle
{
	/// <summary>プレイヤー除名送信コマンドクラス</summary>
	public static class KickPlayerCmd
	{
		/// <summary>送信コマンド</summary>
		public static void SendCmd( int playerID )
		{
			try
			{
				CoopBattleRpcCmd.Sender.KickPlayer(playerID);

			}
			catch (System.Exception)
			{
			}
		}
	}
}
