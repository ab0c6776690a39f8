/*
 * Plays fire-and-forget sound effects through TBaudio and keeps each returned handle with its
 * label. This lets it stop all of them at once, or refuse to start a label that is still tracked.
 * Update drops entries whose handle no longer reports playing, and that is what allows a label to
 * be played again through PlayLoopSound.
 */
using UnityEngine;
using System.Collections.Generic;
using brivovio;
using Common;

/// <summary>
/// ビルトインイベントを扱う用のクラス。
/// </summary>
public class CommonBuildInEventManager : BuildInEventManager {
}

namespace Common {
public class BuildInEventManager : MonoBehaviour {
	// フィールド
	bool		m_IsEnable;

	/// <summary>
	/// プロパティ
	/// </summary>
	public bool	IsEnable {
		get {
			return m_IsEnable;
		}
		set {
			m_IsEnable	= value;
		}
	}


	void Update()
	{
		m_AudioDataList.RemoveAll( a => a.END );
	}

	/// <summary>
	/// なげっぱな効果音再生。
	/// </summary>
	public void PlaySound( string labelName )
	{
		// Playback stays off until IsEnable is set true, and PlayLoopSound passes through this
		// check as well.
		if( false == m_IsEnable ){
			return;
		}

		// 効果音再生
		TBaudio.Handle handle = TBaudio.GetInitializeHandle();
		{
			handle	= TBaudio.Play( labelName, 1.0f );
		}

		m_AudioDataList.Add(
			new AUDIO_DATA( labelName, handle ) );
	}

	/// <summary>
	/// なげっぱ効果音で、同じ効果音を鳴らさない場合はこっちを使う。
	/// </summary>
	public void PlayLoopSound( string labelName ){
		// A label counts as playing until the next Update after its sound ends, because only
		// Update prunes the list.
		if( IsPlayingSound( labelName ) ){
			return;
		}

		this.PlaySound( labelName );
	}

	public void StopAllSound() {
		foreach( AUDIO_DATA data in m_AudioDataList ) {
			TBaudio.Stop( data.handle );
		}
		m_AudioDataList.Clear();
	}

	/// <summary>
	/// データ
	/// </summary>
	[SerializeField]
	List<AUDIO_DATA>			m_AudioDataList = new List<AUDIO_DATA>();


	/// <summary>
	/// 鳴っているかどうかを判定します。
	/// </summary>
	bool IsPlayingSound( string labelName )
	{
		foreach( AUDIO_DATA data in m_AudioDataList ){
			if( data.labelName == labelName ){
				return true;
			}
		}

		return false;
	}

	[System.Serializable]
	struct AUDIO_DATA
	{
		// 変数郡
		public string			labelName;
		public TBaudio.Handle	handle;

		// 関数郡
		public AUDIO_DATA( string labelName, TBaudio.Handle handle )
		{
			this.labelName	= labelName;
			this.handle		= handle; 
		}

		/// <summary>
		/// 演奏終了を判定
		/// </summary>
		public bool END
		{
			get {
				return ( TBaudio.IsPlaying( this.handle ) == false );
			}
		}
	};	
}


}//end of namespace Common
