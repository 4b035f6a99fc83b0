/// <summary>
/// Carries a single unit unique id, plus the inherited sender.
/// </summary>
public class GachaOpenEffectArgument : ContentsArgument
{
	protected long unitUniqueId;

	public GachaOpenEffectArgument() {}

	public long UnitUniqueId
	{
		get { return unitUniqueId; }
		set { unitUniqueId = value; }
	}
}
