/*
 * Wraps a WebViewObject in a single scene object named WebView and handles messages the page sends
 * back. CreateInstance makes that object with both components. The caller then runs Initialize to
 * set the URL and margins, and Start initializes the view, loads the page and injects a click
 * listener. UpdateInitialize loads a new URL into an existing instance. Page messages starting
 * with browser:, copy: or scene: open an external URL, copy text, or move to a scene. Escape sets
 * _Inputend and runs the close event registered through CallEscapeEvent once.
 */
using UnityEngine;
using System;
[System.Serializable]
public class WebViewInterFace : MonoBehaviour {
				//終了イベント
				public delegate void Callback();
				private static WebViewInterFace _instance;
				private EventDelegate _CloseButtonEvent;
				private Callback		CloseButtonEvent;
				//入力終了がアドレスエラーで終了している時専用
				public bool _Inputend;

				private WebViewObject webViewObject;
				//Web画面の表示座標（左上からの座標で管理）　４方向指定
				private string	uri = string.Empty;
				private int		left;
				private int		top;
				private int		right;
				private int		bottom;

				private bool _iswebview;
				
				/// <summary>
				/// The cache is filled lazily by a name lookup, so after OnDisable clears it, the
				/// next access finds the WebView object again if it still exists.
				/// </summary>
				public static WebViewInterFace Instance{
						get{
								if (_instance == null)
								{
										GameObject obj = GameObject.Find("WebView");
										if (obj != null)
										{
												_instance = obj.GetComponent<WebViewInterFace>();
										}
								}
								return _instance;
						}
				}


				//　生成
				public static WebViewInterFace CreateInstance(){
						if (Instance == null) { 
								GameObject obj = new GameObject();
								obj.name = "WebView";
								_instance = obj.AddComponent<WebViewInterFace>();
							  _instance.webViewObject = obj.AddComponent<WebViewObject>();
					  }
						return _instance;
				}
				//再度開いたとき更新の時専用
				public static void UpdateInitialize( string _uri , int _left,int _top,int _right,int _bottom){
						if (Instance!= null){
								// Only the new URL takes effect here, because the margins and the
								// gravity flag are read only in Start.
								_instance.Initialize( _uri, _left,_top,_right,_bottom,false);
								_instance.LoadURL();

						}
				}

				//　オブジェクト削除to接続解除
				public static void Delete()
				{
						if (Instance!= null)
						{
								_instance.SetVisibility(false);
								Destroy( _instance.gameObject);
						}
				}

				//初期化 引き継ぎ時は第6引き数にtrueを
				public void Initialize( string _uri , int _left,int _top,int _right,int _bottom , bool iswebView = false)
				{
						//入力終了フラグ初期化
						_Inputend = false;
						// Clears any escape event from a previous use, so CallEscapeEvent must be
						// called after Initialize.
						_CloseButtonEvent = null;
						uri = _uri;
						left = _left;
						top = _top;
						right = _right;
						bottom = _bottom;
						_iswebview = iswebView;
				}

				private void WebViewCallBack( string message)
				{
					switch(message){
						case "clicked":
							break;
						default:
							int index;
							// Everything after the first colon is kept, so "copy:a:b" copies
							// "a:b". "clicked" and any other message are ignored.
							if (message.StartsWith("browser:"))
							{
									index = message.IndexOf(":");
									string browserUri = message.Substring(index + 1);

									Application.OpenURL(browserUri);
							}else if (message.StartsWith("copy:"))
							{
									index = message.IndexOf(":");
									string copyText = message.Substring(index + 1);

									Clipboard.SetText(copyText);
							}
							else if (message.StartsWith("scene:"))
							{
									index = message.IndexOf(":");
									string sceneName = message.Substring(index + 1);

									Common.Menu.CommonMoveScene.MoveScene(sceneName);
							}
					break;
					}
				
				}
				void Start()
				{
						int gravity = 1;//右上固定
						if (_iswebview)
								gravity = 0;//ゲーム画面確認用で左上固定
						// initialize and set event action
						Action<string> act = (string str) => this.WebViewCallBack(str);
						webViewObject.Init( act,gravity);
						
						// set webview margins
						webViewObject.SetMargins(left, top, right, bottom);

						// load url
						webViewObject.LoadURL(uri);
						// show
						webViewObject.SetVisibility(true);

						// evaluate javascript
						webViewObject.EvaluateJS(
								"window.addEventListener('load', function() {"+
				  				"   window.addEventListener('click', function() {"+
				     			"       Unity.call('clicked');" +
			   					"   }, false);"+
							"}, false);"
						);

				}

				// リロード
				private void LoadURL()
				{
						webViewObject.LoadURL(uri);
						webViewObject.SetVisibility(true);
				}



				// 非表示
				private void SetVisibility(bool v)
				{
						webViewObject.SetVisibility(v);
				}

				void OnDisable()
				{
						// Clears the static cache so a later Instance lookup does not return a
						// disabled or destroyed component.
						_instance=null;
				}
				void Update()
				{
						// Once _Inputend is true, through Escape or CloseClickDelegate, further
						// Escape presses do nothing until Initialize resets it.
						if (!_Inputend )
						{
								//バックキー押したら終了
								if (brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape))
								{
										_Inputend = true;
										//Webをバックキーで終了させるためObjectCreateBaseまでWebView終了
										if (_CloseButtonEvent != null)
										{
												if (_CloseButtonEvent.target != null && !string.IsNullOrEmpty( _CloseButtonEvent.methodName))
												{
														// Builds a parameterless Callback from the stored
														// target and method name. The event is cleared right
														// after, so it runs at most once per registration.
														CloseButtonEvent = (Callback)Delegate.CreateDelegate( typeof(Callback),_CloseButtonEvent.target,_CloseButtonEvent.methodName);
														CloseButtonEvent();
												}
												_CloseButtonEvent = null;
										}
								}
						}
				}


				//バックキー押したときに呼ばれるイベント設定
				public void CallEscapeEvent( EventDelegate eventDel)
				{
						_CloseButtonEvent = eventDel;
				}

				//押された時の情報
				public void CloseClickDelegate()
				{
						_Inputend = true;
				}
		}
