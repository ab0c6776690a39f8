/*
 * Subclass of Battle.EffectLoadDataManager that adds no members and behaves exactly as its base.
 */
using FroggyLowLevel.utility;
using FroggyLowLevel.utility.FilePath;
using UnityEngine;

public class BattleEffectLoadDataManager : Battle.EffectLoadDataManager
{
}
