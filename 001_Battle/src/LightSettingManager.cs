using UnityEngine;

/// <summary>
/// Battle light setting (the mission's BattleLightSettingType) applied to unit, weapon and stage
/// materials; there is no lighting here, so a material only records that it was set.
/// </summary>
public class LightSettingManager : Battle.BattleBehaviour
{
	static LightSettingManager _instance;
	public static LightSettingManager Instance { get { return _instance; } }

	public int lightSettingType;

	public static LightSettingManager CreateInstance(GameObject parent)
	{
		if (_instance == null) _instance = CreateGameObject<LightSettingManager>("LightSettingManager", parent);
		return _instance;
	}

	void Awake() { _instance = this; }
	void Start() { initialized = true; }
	void OnDestroy() { if (_instance == this) _instance = null; }

	// PvP (PVPFIX): the map editor sets its mission's light type
	public void SetBattleLightSettingType(int type) { lightSettingType = type; }

	public void SetLightSetting(Material material) { }

	public void SetLightSetting(Renderer renderer)
	{
		if (renderer == null) return;
		foreach (Material m in renderer.materials) SetLightSetting(m);
	}
}
