/*
 * Holds WWW objects handed over by WWWClient.Dispose and disposes each one in Update once it is
 * done; the object is kept across scene loads.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using LitJson;

//WWWのインスンタスを保持しておき、WWWを削除するクラス
//内部処理に時間がかかるWWW.Dispose()を後回しにする事で
//応答を待っている時のフリーズを防ぐ
public class WWWDispose : MonoBehaviour {
	private List<WWW> m_WWWToDispose = new List<WWW>();

	void Start()
	{
		DontDestroyOnLoad( this.gameObject );
	}
	
	public void AddWWWToDispose( WWW www )
	{
		m_WWWToDispose.Add( www );
	}

	void Update()
	{
		for( int i = 0; i < m_WWWToDispose.Count; i ++ )
		{
			WWW www = m_WWWToDispose[i];

			if( www.isDone == true )
			{
				www.Dispose();
				m_WWWToDispose.RemoveAt( i );
				// Steps back so that the element shifted into slot i is not skipped.
				i --;
			}
		}
	}
}
