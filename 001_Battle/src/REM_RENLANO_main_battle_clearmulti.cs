using LitJson;

/// <summary>
/// マルチ中断報酬適用
/// main/battle/clearmulti
/// </summary>
public class REM_RENLANO_main_battle_clearmulti : REM_RENLANO_Base
{
    /// <summary>
    /// data 取得
    /// </summary>
    public bool Init( string responseText )
    {
        // Only the shared base fields are read from this reply.
        JsonData data = JsonMapper.ToObject( responseText );
        if( Init(data) == false )
        {
            return false;
        }
        return true;
    }
}
