/// <summary>
/// Shows the quest area list built from DataManager. Tapping an entry that has an id opens the
/// quest school screen with that area id and this content as sender; entries without an id are
/// ignored.
/// </summary>
public class QuestAreaContent : NLContents {
	[UnityEngine.SerializeField] private ListContent listContent;

	public override void ContentActive(ContentsArgument arg = null) {
		base.ContentActive(arg);

		var nodeList = Singleton<DataManager>.Instance.GetAreaNodeList();
		listContent.Active(contentType, nodeList, selectedNode);
	}

	public override void ContentDeactive(ContentTypes nextContent) {
		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}

	protected virtual void selectedNode(int itemCount, NodeController node) {
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		if (node is ListNodeController) {
			var castNode = node as ListNodeController;
			if (castNode.Id != null) {
				var arg = new QuestSchoolArgument();
				arg.Sender = contentType;
				arg.AreaId = castNode.Id.Value;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.QuestSchool, arg);
			}
		}
	}
}
