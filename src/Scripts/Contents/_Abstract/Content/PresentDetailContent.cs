using UnityEngine;
using UnityEngine.UI;

public class PresentDetailContent : NLContents {
	/// <summary>プレゼント内容 (一覧と同じ表示).</summary>
	[SerializeField] private PresentPageListNodeController presentInfo;
	/// <summary>コメント.</summary>
	[SerializeField] private Text commentText;

	public override void ContentActive(ContentsArgument arg = null) {
		base.ContentActive(arg);

		PresentData present = null;
		if (arg is PresentListArgument) {
			present = Singleton<DataManager>.Instance.GetPresentDataById((arg as PresentListArgument).PresentId);
		}

		presentInfo.UpdateItem(0, present == null ? null : new PresentPageListNodeData(0, present.PresentID, present));
		commentText.text = present == null ? string.Empty : present.Comment;
	}
}
