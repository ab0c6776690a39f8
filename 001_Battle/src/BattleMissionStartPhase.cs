/*
 * Exposes Battle.MissionStartPhase as an internal global-namespace class with no added members.
 */
using UnityEngine;
using BattleDataInfo;
using Map;
using Message;
using SMARTPHONE.UI;

class BattleMissionStartPhase : Battle.MissionStartPhase { }
