/*
 * Parses the unit/evolution reply, wrapping evolution_unit in its REM_DATA type when it is
 * present.
 */
using LitJson;

/// <summary>
/// Reply to unit/evolution: the evolved unit.
/// </summary>
public class REM_RENLANO_main_unit_evolution : REM_RENLANO_Base
{
	public REM_DATA_evolution_unit evolution_unit;

	public REM_RENLANO_main_unit_evolution():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		// On a failed process or a missing key, evolution_unit stays null while Init still returns
		// true.
		if(isProcessSuccess() == true)
		{
			JsonData d = j[REM_TYPESTRING_DATA];
			if(JsonDataContainsKey(d, "evolution_unit"))
			{
				this.evolution_unit = new REM_DATA_evolution_unit(d["evolution_unit"]);
			}
		}

		return true;
	}
}
