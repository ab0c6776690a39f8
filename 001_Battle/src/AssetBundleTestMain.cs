/*
 * Loads a shader and then a unit prefab from asset bundles, places one unit at the world origin,
 * and then closes both handles.
 */
using UnityEngine;
using System.Collections;
using tbclient;
using tbclient.DataConverter;
using System.Collections.Generic;

public class AssetBundleTestMain : MonoBehaviour {


	IEnumerator Start () {
		TBassetBundleHandle handleShader = brivovio.TBassetBundleManager.LoadObjectAsync("Prefabs/shader000", "UnlitDiffuse", typeof(Shader));
		// Each handle is awaited through a nested coroutine, so the prefab load starts only after
		// the shader load has finished.
		yield return StartCoroutine(handleShader.Wait());

		TBassetBundleHandle handle = brivovio.TBassetBundleManager.LoadGameObjectAsync("Prefabs/Unit00000", "Unit00001");
		yield return StartCoroutine(handle.Wait());

		brivovio.TBassetBundleManager.CreateGameObject(handle, Vector3.zero, Quaternion.identity);
		brivovio.TBassetBundleManager.CloseHandle(handle, false);
		brivovio.TBassetBundleManager.CloseHandle(handleShader, false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
