/*
 * Exposes Battle.Recorder under a global-namespace name, adding no members.
 */
using UnityEngine;

class BattleRecorder : Battle.Recorder
{
}
