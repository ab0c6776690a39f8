using UnityEngine;
using System.Collections.Generic;

namespace MyPage
{
	/// <summary>
	/// Rotation banners of My Page kept for the session, with their downloaded textures. Entries
	/// are keyed by _pid.
	/// </summary>
	public static class RotationBannerData
	{
		public class BANNERDATA
		{
			public int _pid;
			public int _transitionMove;
			public string _transitionURL;
			public string _bannerURL;
			public int _priority;
			public int _endDate;			// unix time
			public Texture2D _bannerTexture;
		}

		private static List<BANNERDATA> _list = new List<BANNERDATA>();

		public static void RotationBannerDataInitialize()
		{
			_list.Clear();
		}

		public static List<BANNERDATA> GetList()
		{
			return new List<BANNERDATA>(_list);
		}

		// An entry with the same _pid is replaced, keeping its texture when the URL is unchanged.
		public static void AddList(BANNERDATA data)
		{
			BANNERDATA old = _list.Find(a => a._pid == data._pid);
			if (old != null)
			{
				if (data._bannerTexture == null && old._bannerURL == data._bannerURL)
				{
					data._bannerTexture = old._bannerTexture;
				}
				_list.Remove(old);
			}
			_list.Add(data);
		}

		public static void RemoveList(int pid)
		{
			_list.RemoveAll(a => a._pid == pid);
		}

		// Drops the entries whose end date has passed (server time).
		public static void CheckDate()
		{
			int now = Common.UnixTime.NowServerOffetUnixTime();
			_list.RemoveAll(a => a._endDate != 0 && a._endDate < now);
		}

		public static void CallBackDownload(int pid, Texture2D texture)
		{
			BANNERDATA data = _list.Find(a => a._pid == pid);
			if (data != null)
			{
				data._bannerTexture = texture;
			}
		}
	}
}
