/*
 * Global-namespace subclass of the stage background manager that adds no members.
 */
using UnityEngine;

public class BattleStageBGManager : Battle.StageBGManager
{
}
