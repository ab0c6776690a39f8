/*
 * Parses the owned-material count response into a field that hides the base evo_material.
 */
using LitJson;

/// <summary>
/// 進化素材所持数取得
/// main/character/getevomaterial
/// </summary>
public class REM_RENLANO_main_character_getevomaterial : REM_RENLANO_Base
{
    /// <summary>
    /// This is a separate field from the base one. Code holding the object as REM_RENLANO_Base sees
    /// the base field, which the base Init fills; this one is filled below on success.
    /// </summary>
    public new REM_DATA_evo_material evo_material;

    /// <summary>
    /// data 取得
    /// </summary>
    public bool Init( string responseText )
    {
        JsonData data = JsonMapper.ToObject( responseText );
        if( Init(data) == false )
        {
            return false;
        }
        if (isProcessSuccess() == true)
        {
            evo_material = new REM_DATA_evo_material(data[REM_TYPESTRING_DATA]["evolution_material"]);
        }
        return true;
    }
}
