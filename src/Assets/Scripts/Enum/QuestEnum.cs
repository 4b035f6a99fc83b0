/// <summary>
/// Implicit values run 0 to 3 in rank order. Inserting a member renumbers all later ones.
/// </summary>
public enum QuestAchievementTypes
{
	None,       // 未達成
	Bronze,     // 銅
	Silver,     // 銀
	Gold        // 金
}
