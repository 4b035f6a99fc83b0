/*
 * Shows the units gained from one gacha play, revealing them one at a time. ContentActive resets
 * the count, the detail and the text, then stacks the lottery effect modal. Each time a modal
 * closes, ContentCooperation receives its argument, adds the opened unit to the detail and the
 * text list, and opens the next unit's effect. This repeats until every id in UnitUniqueIdList has
 * been shown. openCount is the index of the next unit to open. Going back returns to the detail of
 * the same gacha.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ結果.
/// 表示と同時に抽選演出を重ね、続けて獲得したスラマーを1体ずつ開封する.
/// </summary>
public class GachaResultContent : NLContents
{
	/// <summary>
	/// 開封したスラマーの詳細.
	/// </summary>
	[SerializeField]
	private SlammerDetailController detailController;

	/// <summary>
	/// 獲得したスラマー一覧.
	/// </summary>
	[SerializeField]
	private Text resultText;

	/// <summary>
	/// コンテンツへの受け渡しパラメータ.
	/// </summary>
	private GachaResultArgument resultArgument;

	/// <summary>
	/// 開封したスラマーの数.
	/// </summary>
	private int openCount;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		this.resultArgument = arg as GachaResultArgument;
		this.openCount = 0;
		this.detailController.SetEmpty();
		this.resultText.text = string.Empty;

		if (this.resultArgument != null)
		{
			Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.GachaEffect, this.resultArgument);
		}
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		this.resultArgument = null;
		this.detailController.Deactive();

		base.ContentDeactive(nextContent);
	}

	/// <summary>
	/// 演出が閉じた時: 開封したスラマーを表示し、次のスラマーを開封する.
	/// </summary>
	public override void ContentCooperation(ContentsArgument arg = null)
	{
		// Without a result argument there is nothing to open, for example after deactivation has
		// cleared it.
		if (this.resultArgument == null)
		{
			return;
		}

		// Only an open-effect argument adds a unit to the display; any other argument just moves
		// on to opening the next unit.
		if (arg is GachaOpenEffectArgument)
		{
			var uniqueId = ((GachaOpenEffectArgument)arg).UnitUniqueId;
			var unit = Singleton<DataManager>.Instance.GetUnitDataOfId(uniqueId);
			if (unit != null)
			{
				this.detailController.UpdateData(unit);

				// Each name is appended as a new line to the existing text, so the list grows in
				// opening order; after two units, the text holds two lines.
				var builder = new StringBuilder(this.resultText.text);
				builder.Append(unit.UnitCharacter.CharacterParam.name);
				// The NEW mark is added when the id is in the list of newly obtained units passed
				// with the result.
				if (this.resultArgument.NewGetUnitList.Contains(uniqueId))
				{
					builder.Append(" NEW!");
				}
				builder.AppendLine();
				this.resultText.text = builder.ToString();
			}
		}

		// With 3 units, the calls with openCount 0, 1 and 2 open units 0, 1 and 2; the next call
		// finds 3 and opens nothing more.
		if (this.openCount < this.resultArgument.UnitUniqueIdList.Count)
		{
			var openArg = new GachaOpenEffectArgument();
			openArg.Sender = this.contentType;
			openArg.UnitUniqueId = this.resultArgument.UnitUniqueIdList[this.openCount];
			this.openCount++;
			Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.GachaOpenEffect, openArg);
		}
	}

	/// <summary>
	/// 戻る時は同じガチャの詳細へ.
	/// </summary>
	public override ContentsArgument ReturnContentsArgument()
	{
		if (this.resultArgument == null)
		{
			return null;
		}
		var arg = new GachaDetailArgument();
		arg.Sender = this.contentType;
		arg.GachaId = this.resultArgument.GachaId;
		return arg;
	}
}
