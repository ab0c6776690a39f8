// Slots of UnitParam.unit_voices that screens play through UnitVoiceController.Play.
public enum UnitVoiceType
{
	DETAIL = 0,
}
