/*
 * Extends the shared unit data with an is_book_add flag. The base unit fields are read through
 * base.setJson before the extra key.
 */
using LitJson;

/// <summary>
/// 新規獲得ユニットのクラス
/// </summary>
public class REM_STRUCT_new_unit : UnitDataInfo.UnitClassData
{
	/// <summary>
	/// 図鑑登録フラグ
	/// </summary>
	private	int		_is_book_add;

	public int is_book_add
	{
		get	{ return _is_book_add;	}
		set	{ _is_book_add = value;	}
	}

	public void setJson( JsonData json )
	{
		base.setJson(json);

		is_book_add = (int)json["is_book_add"];
	}
}
