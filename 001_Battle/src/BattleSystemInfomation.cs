/*
 * Exposes Battle.SystemInfomation under a global-namespace name, adding no members.
 */
using UnityEngine;

class BattleSystemInfomation : Battle.SystemInfomation
{
}
