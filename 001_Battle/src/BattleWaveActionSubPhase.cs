/// <summary>
/// Exposes Battle.WaveActionSubPhase in the global namespace, adding no members.
/// </summary>
public class BattleWaveActionSubPhase : global::Battle.WaveActionSubPhase { }
