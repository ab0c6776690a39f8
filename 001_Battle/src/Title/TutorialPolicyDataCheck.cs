/*
 * Copies the policy HTML file from StreamingAssets into persistentDataPath once.
 * InitializeDataCheck sets WritingComplete at once if the copy already exists; otherwise it starts
 * a WWW load. OnUpDate must then be called repeatedly until the load finishes, and it writes the
 * bytes out and sets the flag. If the load reports an error, loading stops and WritingComplete
 * stays false.
 */
using UnityEngine;

namespace Title
{

  /// <summary>
  /// クラス名 : TutorialPolicyDataCheck
  /// クラス概要 : 一時展開データ作成用
  /// </summary>
  public class TutorialPolicyDataCheck
  {
    #region メンバ変数定数

    //HTMLファイルの名前
    private const string POLICY_PATH = "brivavel_userpolicy.html";

    //TEXTデータの作成が完了しているかどうか
    private bool _writing_complete;

    //Streaming assetsフォルダからデータの取得をするもの
    private WWW m_www;

    //Streaming assetsフォルダからデータをロードしているかどうかのフラグ
    private bool _load_flg;
    //保存先のPath
    private string m_writePath;

    #endregion

    #region プロパティ

    /// <summary>
    /// 一時展開データの存在判定フラグの取得用プロパティの<see cref="TutorialPolicyDataCheck"/>クラスのプロパティです
    /// </summary>
    public bool WritingComplete
    {
      get { return this._writing_complete; }
    }

    #endregion

    #region メンバ関数

    public void InitializeDataCheck()
    {

      _writing_complete = false;
      _load_flg = false;

      //流れて来るデータのPath
      string loadPath = System.IO.Path.Combine(Application.streamingAssetsPath, POLICY_PATH);
      //自身のディレクトリのPath
      m_writePath = Application.persistentDataPath + "/" + POLICY_PATH;

      if (!PolicyHtmlDataCheck(m_writePath))
      {
        if (!loadPath.Contains("://"))
        {
          loadPath = "file://" + loadPath;
        }

        //Streaming Assetsフォルダからファイルを読み込み
        m_www = new WWW(loadPath);

        _load_flg = true;

      }
      else
      {

        _writing_complete = true;

      }

    }

    /// <summary>
    /// 保存先のディレクトリにPolicyのHTMLファイルが存在しているかをチェックする
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    bool PolicyHtmlDataCheck(string path)
    {
      bool result_flg = false;

      if (System.IO.File.Exists(path))
      {

        try
        {

          result_flg = true;

        }
        catch (System.IO.FileNotFoundException)
        {
          result_flg = false;
        }
      }

      return result_flg;
    }

    /// <summary>
    /// Policy用(HTML)のファイルを保存先のディレクトリに書き込み
    /// </summary>
    /// <param name="writepath"></param>
    /// <param name="www_btys"></param>
    void WritePolicyHtmlData(string writepath, byte[] www_btys)
    {

      try
      {
        //ファイルを保存先に書き込む
        System.IO.File.WriteAllBytes(writepath, www_btys);

        Debug.Log("Policy Html File Copy");

      }
      catch
      {

        Debug.Log("Policy Html File Copy Failed");

      }
    }

    public void OnUpDate()
    {
      if (_load_flg)
      {

        //Streaming Assetsからのwwwでのロードが完了しているかどうか
        while (!m_www.isDone)
        {
          return;
        }

        if (string.IsNullOrEmpty(m_www.error))
        {
          //エラーが起きていなかったらファイルをコピーする
          WritePolicyHtmlData(m_writePath, m_www.bytes);
          try
          {
            _writing_complete = true;
          }
          catch (System.Exception)
          {
          }
        }

        // Cleared whether or not the load failed, so there is no retry until InitializeDataCheck
        // runs again.
        _load_flg = false;
      }
    }
    #endregion
  }
}
