/*
 * Copies a string to the Android system clipboard. It reaches the current Unity activity through
 * the Java bridge and posts the clipboard write to that activity's UI thread.
 */
using UnityEngine;

public class Clipboard {

		/// <summary>
		/// クリップボードにテキスト文字列を設定する
		/// </summary>
		/// <param name="i_Text">クリップボードに入力するテキスト</param>
		public static void SetText(string i_Text)
		{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

				// The clipboard service and the clip are fetched and set inside the runnable, so
				// the whole write runs on the activity's UI thread and not on the calling thread.
				currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
				{
						// クリップボードの取得
						AndroidJavaObject clipboard = currentActivity.Call<AndroidJavaObject>("getSystemService", "clipboard");
						AndroidJavaClass clipDataClass = new AndroidJavaClass("android.content.ClipData");
						AndroidJavaObject clip = clipDataClass.CallStatic<AndroidJavaObject>("newPlainText", "simple text", i_Text);
						// クリップボードに文字列を入力
						clipboard.Call("setPrimaryClip", clip);
				}));
		} 
}
