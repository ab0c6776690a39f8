/*
 * Concrete achievement manager adding only a public parameterless constructor to
 * Battle.AchievementManager.
 */
using UnityEngine;
using Battle;

class BattleAchievementManager : Battle.AchievementManager {

    public BattleAchievementManager() {
    }
	
}
