/// <summary>
/// Carries an age category number, plus the inherited sender.
/// </summary>
public class ProductListArgument : ContentsArgument
{
	protected int ageCategory;

	public ProductListArgument() {}

	public int AgeCategory
	{
		get { return ageCategory; }
		set { ageCategory = value; }
	}
}
