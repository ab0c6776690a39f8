/*
 * Sends which player's replay to fetch and which replay log to read. The target must not be -1 and
 * the log id must not be 0, or setRequestData logs and returns false before adding anything.
 */
using UnityEngine;

public class RQM_DATA_pvp_get_replay {
	int replay_log_id = 0;
	int replay_target_id = -1;

	public RQM_DATA_pvp_get_replay() {}

	public void setReplayTargetId(int arg_replayTargetId) {
		this.replay_target_id = arg_replayTargetId;
	}

	public void setReplayLogId(int arg_replayLogId) {
		this.replay_log_id = arg_replayLogId;
	}

	public bool setRequestData( ref WWWClient client ) {
		// A target id of 0 passes, because only -1 counts as unset.
		if( this.replay_target_id == -1 ) {	Debug.Log("RQM_DATA_pvp_get_replay:replay_target_id no set");	return false; }
		if( this.replay_log_id == 0 ) {	Debug.Log("RQM_DATA_pvp_get_replay:replay_log_id no set");	return false; }
		client.AddData("replay_target_id", this.replay_target_id.ToString());
		client.AddData("replay_log_id", this.replay_log_id.ToString());
		return true;
	}
}
