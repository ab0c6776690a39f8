using UnityEngine;

namespace Network
{
	/// <summary>
	/// The quest screen's calls (main/quest/*), one NetworkManager handler each. Every reply carries
	/// the whole quest list; on success the reply goes to the callback (NetworkManager has already kept
	/// the user data in it). A server error goes to the error dialog and the callback is not called.
	/// </summary>
	internal class QuestRequest : NetworkManager.Handler
	{
		public delegate void Success(Quest.Result.QuestList reply);

		Success _success;

		QuestRequest(MonoBehaviour owner, string path, RQM_RENLANO_Base request, Success success)
		{
			_success = success;
			client = new WWWClient(owner, path);
			request.setRequestData(ref client);
			method = new NetworkManager.Method(ResponceMethod);
		}

		REM_RENLANO_Base ResponceMethod(string text)
		{
			Quest.Result.QuestList ret = new Quest.Result.QuestList();
			ret.Init(text);
			if (ret.isProcessSuccess())
			{
				_success(ret);
			}
			return ret;
		}

		static void Send(MonoBehaviour owner, string path, RQM_RENLANO_Base request, Success success)
		{
			NetworkManager.instance.RegisterClient(new QuestRequest(owner, path, request, success));
			NetworkManager.instance.StartRequest();
		}

		public static void GetList(MonoBehaviour owner, Success success)
		{
			Send(owner, WWWRequestTypeDef.main.quest.get_list, new RQM_RENLANO_main_quest_getlist(), success);
		}

		public static void ReceiveReward(MonoBehaviour owner, int questId, Success success)
		{
			RQM_RENLANO_main_quest_receivereward request = new RQM_RENLANO_main_quest_receivereward();
			request.receive_reward.setQuestId(questId);
			Send(owner, WWWRequestTypeDef.main.quest.receive_reward, request, success);
		}

		public static void ReceiveAllReward(MonoBehaviour owner, Success success)
		{
			Send(owner, WWWRequestTypeDef.main.quest.receive_all_reward, new RQM_RENLANO_main_quest_receiveallreward(), success);
		}

		public static void UpdateQuestStatus(MonoBehaviour owner, int questTypeId, Success success)
		{
			RQM_RENLANO_main_quest_updatequeststatus request = new RQM_RENLANO_main_quest_updatequeststatus();
			request.update_quest_status.setQuestTypeId(questTypeId);
			Send(owner, WWWRequestTypeDef.main.quest.update_quest_status, request, success);
		}
	}
}
