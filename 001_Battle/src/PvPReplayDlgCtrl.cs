/*
 * Gives PvP.ReplayDlgCtrl a global-namespace name, adding no members.
 */
using UnityEngine;


internal class PvPReplayDlgCtrl : PvP.ReplayDlgCtrl
{
}
