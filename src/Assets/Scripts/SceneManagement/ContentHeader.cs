using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コンテンツヘッダー (表示中のコンテンツ名と戻るボタン)
/// </summary>
public class ContentHeader : MonoBehaviour
{
	/// <summary>コンテンツ名</summary>
	[SerializeField]
	private Text titleText = null;

	/// <summary>戻るボタン (戻り先がある時だけ表示)</summary>
	[SerializeField]
	private GameObject returnButton = null;

	/// <summary>
	/// ヘッダ情報をセット
	/// </summary>
	/// <param name="content">表示するコンテンツ</param>
	/// <param name="isStack">戻り先があるか</param>
	public void SetHeaderInfo(NLContents content, bool isStack)
	{
		// A null content clears the title; otherwise the enum name of its type is shown unchanged.
		titleText.text = (content == null) ? string.Empty : content.ContentType.ToString();
		returnButton.SetActive(isStack);
	}
}
