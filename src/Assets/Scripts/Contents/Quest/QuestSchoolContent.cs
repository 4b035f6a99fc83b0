/// <summary>
/// Lists the schools of an area and opens the quest list for the tapped school with a new
/// QuestListArgument.
/// </summary>
public class QuestSchoolContent : NLContents {
	[UnityEngine.SerializeField] private ListContent listContent;

	private int areaId;

	public override void ContentActive(ContentsArgument arg = null) {
		base.ContentActive(arg);

		// areaId keeps its earlier value when the argument is not a QuestSchoolArgument, so the
		// same area is listed again.
		if (arg is QuestSchoolArgument) {
			areaId = (arg as QuestSchoolArgument).AreaId;
		}
		var nodeList = Singleton<DataManager>.Instance.GetSchoolNodeList(areaId);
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
			// Nodes without an id do nothing.
			if (castNode.Id != null) {
				var arg = new QuestListArgument();
				arg.Sender = contentType;
				arg.AreaId = areaId;
				arg.SchoolId = castNode.Id.Value;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.QuestList, arg);
			}
		}
	}
}
