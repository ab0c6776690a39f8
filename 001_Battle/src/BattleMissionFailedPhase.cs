/*
 * Exposes Battle.MissionFailedPhase under a global-namespace name without adding members.
 */
using UnityEngine;
using Message;
using SMARTPHONE.UI;
using BattleDataInfo;
using BattleClient;

public class BattleMissionFailedPhase : Battle.MissionFailedPhase { }
