using LitJson;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// One unit-changing request of the unit menu (build-up, sale): the request class fills the
	/// client; a successful reply's units, decks and user fields are stored in UserInfo before the
	/// success delegate runs.
	/// </summary>
	internal class NHandleUnitChange : NetworkManager.Handler
	{
		public delegate void Fill(ref WWWClient client);

		public NHandleUnitChange(MonoBehaviour owner, string path, Fill fill, System.Action success, NetworkManager.FailedMethod failed)
		{
			client = new WWWClient(owner, path);
			fill(ref client);
			this.failed = failed;
			method = text =>
			{
				JsonData json = JsonMapper.ToObject(text);
				REM_RENLANO_Base result = new REM_RENLANO_Base();
				if (result.Init(json) && result.isProcessSuccess())
				{
					UserInfo.Instance.StoreUnitMenuReply(result, json["data"]);
					success();
				}
				return result;
			};
		}
	}
}
