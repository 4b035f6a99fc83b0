/// <summary>
/// Carries an owned unit's unique id and a character id, both nullable so either can be absent. It
/// overrides the copy so both ids are kept.
/// </summary>
public class SlammerDetailArgument : ContentsArgument
{
	/// <summary>
	/// 所持ユニットUniqueID
	/// </summary>
	protected long? unitUniqueId;

	/// <summary>
	/// キャラクターID
	/// </summary>
	protected int? unitId;
	
	public SlammerDetailArgument () {}
	
	//所持ユニットUniqueID
	public long? UnitUniqueId
	{
		get{ return unitUniqueId; }
		set{ unitUniqueId = value; }
	}
	
	//キャラクターID
	public int? UnitId
	{
		get{ return unitId; }
		set{ unitId = value; }
	}

	/// <summary>
	/// Both values are nullable structs, so the copy shares no objects with this instance.
	/// </summary>
	public override ContentsArgument ArugumentCopy()
	{
		SlammerDetailArgument copyArugument = new SlammerDetailArgument();

		copyArugument.Sender = sender;
		copyArugument.UnitUniqueId = unitUniqueId;
		copyArugument.UnitId = unitId;

		return copyArugument;
	}
}
