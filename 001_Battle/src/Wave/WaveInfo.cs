/*
 * Stores each HUD counter and writes it to a UILabel child of the icon base named after the
 * counter. The getters return the stored value even when no label could be shown.
 */
using UnityEngine;

namespace Wave
{
	/// <summary>The HUD's wave counters (gold, units, elixir, evolution points, wave n/max; PvP names and turns), shown as labels under the wave icon base.</summary>
	public class WaveInfo
	{
		readonly Battle.Mode _mode;
		readonly GameObject _iconBase;
		int _gold, _unit, _elixir, _evolution, _maxWave, _nowWave, _pvpLastTurn;
		string _pvpUser = string.Empty, _pvpOpponent = string.Empty;

		public WaveInfo(Battle.Mode mode, GameObject iconBase)
		{
			_mode = mode;
			_iconBase = iconBase;
		}

		void Show(string name, string text)
		{
			// With no icon base the setter still keeps the value; only the label is skipped.
			if (_iconBase == null) return;
			Transform t = _iconBase.transform.Find(name);
			// A missing label is created once under the icon base and reused by later calls.
			if (t == null)
			{
				GameObject go = new GameObject(name);
				go.transform.parent = _iconBase.transform;
				go.AddComponent<UILabel>();
				t = go.transform;
			}
			t.GetComponent<UILabel>().text = text;
		}

		public void SetWaveInfoGold(int v) { _gold = v; Show("Gold", v.ToString()); }
		public int GetWaveInfoGold() { return _gold; }
		public void SetWaveInfoUnit(int v) { _unit = v; Show("Unit", v.ToString()); }
		public int GetWaveInfoUnit() { return _unit; }
		public void SetWaveInfoElixir(int v) { _elixir = v; Show("Elixir", v.ToString()); }
		public int GetWaveInfoElixir() { return _elixir; }
		public void SetWaveInfoEvolution(int v) { _evolution = v; Show("Evolution", v.ToString()); }
		public int GetWaveInfoEvolution() { return _evolution; }
		/// <summary>
		/// Both wave setters rewrite the same Wave label from both fields: setting max 5 shows 0/5,
		/// then setting now 2 shows 2/5.
		/// </summary>
		public void SetWaveInfoMaxWave(int v) { _maxWave = v; Show("Wave", _nowWave + "/" + _maxWave); }
		public int GetWaveInfoMaxWave() { return _maxWave; }
		public void SetWaveInfoNowWave(int v) { _nowWave = v; Show("Wave", _nowWave + "/" + _maxWave); }
		public int GetWaveInfoNowWave() { return _nowWave; }
		public void SetPvPUserInfo(string name) { _pvpUser = name; Show("PvPUser", name); }
		public void SetPvPOpponentInfo(string name) { _pvpOpponent = name; Show("PvPOpponent", name); }
		public void SetPvPLastTurnCount(int turns) { _pvpLastTurn = turns; Show("PvPLastTurn", turns.ToString()); }
	}
}
