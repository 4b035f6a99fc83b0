/// <summary>
/// Lists the quests of a school in an area and sends the chosen quest on to helper selection,
/// keeping the shared QuestListArgument; when the slammer box is full it offers box extension or
/// mixing and selling instead.
/// </summary>
public class QuestListContent : NLContents {
	[UnityEngine.SerializeField] private QuestIndentListContent listContent;

	private QuestListArgument questListArgument;

	public override void ContentActive(ContentsArgument arg = null) {
		base.ContentActive(arg);

		questListArgument = arg as QuestListArgument;
		// Both quest ids are cleared on each activation so a previous pick does not carry into the
		// next quest.
		if (questListArgument != null) {
			// クエスト情報初期化
			questListArgument.QuestId = null;
			questListArgument.EventQuestId = null;

			var nodeList = Singleton<DataManager>.Instance.GetQuestNodeList(questListArgument.AreaId, questListArgument.SchoolId);
			listContent.Active(contentType, nodeList, selectedNode);
		}
	}

	public override void ContentDeactive(ContentTypes nextContent) {
		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}

	protected virtual void selectedNode(int itemCount, NodeController node) {
		if (questListArgument == null) {
			return;
		}

		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// A full box blocks quest selection; the two buttons open the shop or the slammer screen.
		if (Singleton<DataManager>.Instance.IsUnitCountOver()) {
			NLModalWindow modal = Singleton<UIModalManager>.Instance.CreateModalWindow();
			modal.ShowDoubleButtonWindow("\nスラマーがいっぱいです。\nBOXの拡張を行うかスラマーの\n合成売却を行ってください", "拡張する", "合成売却", CallbackExtensionButtonTapped, CallBackSlammerButtonTapped);
			return;
		}

		if (node is QuestIndentListController) {
			var castNode = node as QuestIndentListController;
			if (castNode.Id != null) {
				// Written into the shared argument, which later screens read to find the quest.
				questListArgument.QuestId = castNode.Id.Value;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.QuestHelper, questListArgument);
			}
		}
	}

	public void CallbackExtensionButtonTapped() {
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.ShopMain);
	}

	public void CallBackSlammerButtonTapped() {
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.SlammerMain);
	}
}
