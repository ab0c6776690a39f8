/*
 * Holds debug values set in the Inspector for the guild scene: a start scene, a guild-info debug
 * toggle, four member unit numbers and a guild name.
 */
using UnityEngine;

namespace Guild
{
	public class GuildDebugParameter :  MonoBehaviour
	{
		[SerializeField]
		public GuildSceneManager.GUILD_SCENE startScene;
		[SerializeField]
		public bool debugGuildInfo;

		[SerializeField]
		public int MemberUnit1;
		[SerializeField]
		public int MemberUnit2;
		[SerializeField]
		public int MemberUnit3;
		[SerializeField]
		public int MemberUnit4;
		[SerializeField]
		public string GuildName = string.Empty;


	}
}
