/*
 * Sends the result of a PvP match: an issue flag, a list of achievement flags and replay data. All
 * three must be set: an issue flag of 0 or a null list or replay string logs and returns false
 * before anything is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class RQM_DATA_pvp_end {
    int issue_flg = 0;
    List<int> achievement_flg = null;
    string replay_data = null;

    public RQM_DATA_pvp_end() {}
    
    public void setIssueFlg(int arg_issue_flg) {
        this.issue_flg = arg_issue_flg;
    }
    
    public void setAchievementFlg(List<int> arg_achievement_flg) {
        this.achievement_flg = arg_achievement_flg;
    }

    public void setReplayData(string arg_replay_data) {
        this.replay_data = arg_replay_data;
    }

    public bool setRequestData( ref WWWClient client ) {
        if( this.issue_flg == 0 )           {   Debug.Log("RQM_DATA_pvp_end:issue_flg no set");          return false;   }
        if( this.achievement_flg == null )  {   Debug.Log("RQM_DATA_pvp_end:achievement_flg no set");   return false;   }
        if( this.replay_data == null )      {   Debug.Log("RQM_DATA_pvp_end:replay_data no set");       return false;   }

        client.AddData("issue_flg", this.issue_flg.ToString());
        
        string achievement_flg_str = string.Empty;
        // Each flag is followed by a comma and the last comma is kept. For example, [1,0,1]
        // becomes "1,0,1," and an empty list becomes an empty string.
        foreach( var flg in this.achievement_flg ) {
            achievement_flg_str += flg + ",";
        }
        client.AddData("achievement_flg", achievement_flg_str);
        
        client.AddData("replay_data", this.replay_data);

        return true;
    }
}
