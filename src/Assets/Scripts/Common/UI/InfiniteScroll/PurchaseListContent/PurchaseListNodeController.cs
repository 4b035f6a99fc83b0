/*
 * Holds one purchase row's data and the node that shows it. UpdateItem copies the id and the
 * numeric price onto the node and shows the title, count and price strings, or clears all of them
 * when given null.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>NodeDataクラス</summary>
[System.Serializable]
public class PurchaseListNodeData
{
	/// <summary>データ番号</summary>
	public int Index;
	/// <summary>固有ID</summary>
	public int Id;
	/// <summary>価格.</summary>
	public int Price;
	/// <summary>タイトル</summary>
	public string Title;
	/// <summary>価格の文字列</summary>
	public string PriceString;
	/// <summary>個数などの文字列.</summary>
	public string CountString;
	/// <summary>メインのアイコン.</summary>
	public Sprite MainIcon;

	/// <summary>全部初期化されたデータを生成.</summary>
	public PurchaseListNodeData( int index, int id, int price, string title, string priceString, string count, Sprite iconImage )
	{
		Index = index;
		Id = id;
		Price = price;
		Title = title;
		PriceString = priceString;
		CountString = count;
		MainIcon = iconImage;
	}
}

public class PurchaseListNodeController : NodeController
{
	/// <summary>タイトル.</summary>
	public Text TitleText;
	/// <summary>金額.</summary>
	public Text PriceText;
	/// <summary>個数などの文字列.</summary>
	public Text CountText;
	/// <summary>Id.</summary>
	public int? Id;
	/// <summary>Price.</summary>
	public int? Price;

	/// <summary>
	/// 更新
	/// </summary>
	public override void UpdateItem( int rowCount )
	{
		base.UpdateItem( rowCount );
	}
	
	/// <summary>
	/// 終了化
	/// </summary>
	public override void Deactivate()
	{
		base.Deactivate();
	}
	
	/// <summary>
	/// ノードをタップしたら通知.
	/// </summary>
	public void CellTapped()
	{
		OnNodeSelected();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void UpdateItem( int rowCount, PurchaseListNodeData data )
	{
		base.UpdateItem( rowCount );

		if ( data == null )
		{
			// Id and Price both become null, so a blank recycled node keeps no product link from
			// its previous row.
			Id = null;
			Price = null;
			TitleText.text = string.Empty;
			PriceText.text = string.Empty;
			CountText.text = string.Empty;
		}
		else
		{
			Id = data.Id;
			// The numeric Price and the displayed PriceString are copied separately from the data,
			// so the text shown need not match Price.
			Price = data.Price;
			TitleText.text = data.Title;
			CountText.text = data.CountString;
			PriceText.text = data.PriceString;
		}
	}
}
