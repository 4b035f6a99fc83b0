/// <summary>
/// Passes one leader unit's core data, plus the inherited sender.
/// </summary>
public class HelperArgument : ContentsArgument
{
	protected UnitCoreData leaderUnit;

	public HelperArgument() {}

	public UnitCoreData LeaderUnit
	{
		get { return leaderUnit; }
		set { leaderUnit = value; }
	}
}
