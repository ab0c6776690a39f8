using UnityEngine;

namespace Network
{
	/// <summary>
	/// The present box's calls (main/present/*), one NetworkManager handler each. Every reply carries
	/// the whole present list, received ones included; on success the reply goes to the callback
	/// (NetworkManager has already kept the user data in it). A server error goes to the error dialog only.
	/// </summary>
	internal class PresentRequest : NetworkManager.Handler
	{
		public delegate void Success(PresentBox.PresentList reply);

		Success _success;

		PresentRequest(MonoBehaviour owner, string path, RQM_RENLANO_Base request, Success success)
		{
			_success = success;
			client = new WWWClient(owner, path);
			request.setRequestData(ref client);
			method = new NetworkManager.Method(ResponceMethod);
		}

		REM_RENLANO_Base ResponceMethod(string text)
		{
			PresentBox.PresentList ret = new PresentBox.PresentList();
			ret.Init(text);
			if (ret.isProcessSuccess())
			{
				_success(ret);
			}
			return ret;
		}

		static void Send(MonoBehaviour owner, string path, RQM_RENLANO_Base request, Success success)
		{
			NetworkManager.instance.RegisterClient(new PresentRequest(owner, path, request, success));
			NetworkManager.instance.StartRequest();
		}

		public static void GetPresentList(MonoBehaviour owner, Success success)
		{
			Send(owner, WWWRequestTypeDef.main.present.get_present_list, new RQM_RENLANO_main_present_getpresentlist(), success);
		}

		public static void ReceivePresent(MonoBehaviour owner, int uid, Success success)
		{
			RQM_RENLANO_main_present_recievePresent request = new RQM_RENLANO_main_present_recievePresent();
			request.data.setPresentUID(uid);
			Send(owner, WWWRequestTypeDef.main.present.receive_present, request, success);
		}

		public static void ReceiveAllPresent(MonoBehaviour owner, Success success)
		{
			Send(owner, WWWRequestTypeDef.main.present.receive_all_present, new RQM_RENLANO_Base(), success);
		}
	}
}
