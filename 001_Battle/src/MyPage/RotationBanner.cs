using UnityEngine;

namespace MyPage
{
	/// <summary>
	/// One banner of the My page carousel (UIParam 334): shows its downloaded texture, knows the
	/// banners on its left and right, asks the carousel for a missing neighbour once it is the
	/// centre one, and reports a tap with its transition.
	/// </summary>
	public class RotationBanner : MonoBehaviour
	{
		RotationBannerData.BANNERDATA m_data;
		Mypage_RotationBanner m_main;
		int m_listIndex;
		GameObject m_left;
		GameObject m_right;
		UITexture m_texture;

		public int UniqueIndex { get; private set; }

		public void RotationBannerInitialize(RotationBannerData.BANNERDATA data, Mypage_RotationBanner main, int uniqueIndex, int listIndex)
		{
			m_data = data;
			m_main = main;
			UniqueIndex = uniqueIndex;
			m_listIndex = listIndex;
			m_texture = GetComponentInChildren<UITexture>();
		}

		// isLeft: true sets the banner on the left, false the one on the right.
		public void SetSidesObject(bool isLeft, GameObject obj)
		{
			if (isLeft) m_left = obj; else m_right = obj;
		}

		public int GetLeftObjUniqueKey() { return Key(m_left); }
		public int GetRightObjUniqueKey() { return Key(m_right); }

		static int Key(GameObject obj)
		{
			RotationBanner b = obj != null ? obj.GetComponent<RotationBanner>() : null;
			return b != null ? b.UniqueIndex : -1;
		}

		void Update()
		{
			// The texture arrives later from BannerDownLoadRoutine.
			if (m_texture != null && m_texture.mainTexture == null && m_data._bannerTexture != null)
			{
				m_texture.mainTexture = m_data._bannerTexture;
			}
			// The centre banner (nearest x = 0) keeps a neighbour on each side.
			if (Mathf.Abs(transform.localPosition.x) < 164.0f)
			{
				if (m_left == null) m_main.CallBannerCreateSides(m_listIndex, false, this);
				if (m_right == null) m_main.CallBannerCreateSides(m_listIndex, true, this);
			}
		}

		void OnClick()
		{
			if (!m_main.IsTouching)
			{
				m_main.CallClickBanner(m_data._transitionMove, m_data._transitionURL);
			}
		}
	}
}
