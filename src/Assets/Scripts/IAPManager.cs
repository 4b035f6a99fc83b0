/*
 * Keeps the store products that can be bought for diamonds and runs one purchase at a time.
 * InitializeIAP must come first: it asks Store for the payment_item_id of each product master row,
 * keeps what comes back in products and records the version. GetPurchaseNodeList turns those
 * products into list rows. BuyConsumable checks the initialized and purchasing flags, credits the
 * bought diamonds and the billing amount to DataManager when payment succeeds, then stops the
 * loading display and shows the result in a one-button modal window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アプリ内課金 (ダイヤ購入) を管理するマネージャー
/// ストア(Store)から商品情報を取得し、購入を依頼する。
/// </summary>
public class IAPManager : Singleton<IAPManager> {
	/// <summary>初期化完了の通知.</summary>
	public delegate void OnInitializeCompleted(bool success);

	/// <summary>初期化済みか.</summary>
	private bool isInitialized = false;

	/// <summary>初期化した商品バージョン.</summary>
	private int productVersion = -1;

	/// <summary>購入できる商品.</summary>
	private List<Store.Product> products = new List<Store.Product>();

	/// <summary>購入処理中か.</summary>
	private bool isPurchasing = false;

	/// <summary>
	/// Only the object that is Instance survives. A second copy destroys its own GameObject and
	/// returns before DontDestroyOnLoad, so one manager persists across scenes.
	/// </summary>
	void Awake() {
		// 重複破棄
		if (this != Instance) {
			Destroy(gameObject);
			return;
		}
		// シーン跨ぎを許可
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 初期化済みか
	/// </summary>
	public bool IsInitialized() {
		return isInitialized;
	}

	/// <summary>
	/// 初期化 (マスターの課金商品をストアに問い合わせる)
	/// </summary>
	/// <param name="productList">課金商品マスター</param>
	/// <param name="version">課金商品のバージョン</param>
	/// <param name="completed">完了通知 (商品がひとつも取れなければ失敗)</param>
	public void InitializeIAP(List<Entity_ProductMaster.Param> productList, int version, OnInitializeCompleted completed) {
		// After a successful initialization, a call with the same version answers true at once
		// without asking Store again. A different version, or an earlier failure, queries Store
		// again.
		if (isInitialized && productVersion == version) {
			if (completed != null) {
				completed(true);
			}
			return;
		}

		var ids = new List<int>();
		// A null productList is treated as an empty list of ids.
		if (productList != null) {
			foreach (var param in productList) {
				ids.Add(param.payment_item_id);
			}
		}

		products = Store.GetProducts(ids);
		// Initialization counts as done only if Store returned at least one product. On failure
		// the recorded version is cleared to -1.
		isInitialized = products.Count > 0;
		productVersion = isInitialized ? version : -1;

		if (completed != null) {
			completed(isInitialized);
		}
	}

	/// <summary>
	/// 商品一覧のノードデータ
	/// </summary>
	public List<PurchaseListNodeData> GetPurchaseNodeList() {
		var list = new List<PurchaseListNodeData>();
		// no is the row index in products order, starting at 0. The count label reads, for
		// example, 120個 for a product Count of 120, and the last argument is always null.
		int no = 0;
		foreach (var product in products) {
			list.Add(new PurchaseListNodeData(no, product.Id, product.Price, product.Title, product.PriceString, string.Format("{0}個", product.Count), null));
			no++;
		}
		return list;
	}

	/// <summary>
	/// 消費型商品(ダイヤ)の購入
	/// </summary>
	/// <param name="id">商品ID (payment_item_id)</param>
	/// <param name="ageCategory">年齢区分 (0:16歳未満 1:16〜19歳 2:20歳以上)</param>
	public IEnumerator BuyConsumable(int id, int ageCategory) {
		string message;

		if (!isInitialized) {
			message = NLText.SHOP_PURCHASING_UNAVAILABLE;
		} else if (isPurchasing) {
			message = NLText.SHOP_EXISTING_PURCHASEPENDING;
		} else {
			// The flag is set around the Store call, so a BuyConsumable that starts while it is
			// set gets the pending-purchase message instead of buying.
			isPurchasing = true;
			Store.PurchaseResult result = Store.Purchase(id);
			isPurchasing = false;

			if (result.Product == null) {
				message = NLText.SHOP_PRODUCT_UNABAILABLE;
			} else if (!result.Paid) {
				message = NLText.SHOP_PAYMENT_DECLINED;
			} else {
				// 購入分を反映
				var dataManager = Singleton<DataManager>.Instance;
				// The product Count is added to both the total Dia and PaidDia, while FreeDia is
				// passed unchanged. For example, Dia 100, free 40, paid 60 and a product of 50
				// give 150, 40 and 110.
				dataManager.SetDiamond(dataManager.Dia + result.Product.Count, dataManager.FreeDia, dataManager.PaidDia + result.Product.Count);
				dataManager.SetBillingAmount(dataManager.BillingAmount + result.Product.Price);
				message = string.Format(NLText.SHOP_PURCHASE_COMPLETE, result.Product.Title);
			}
		}

		// Every branch, including the early messages, ends here: loading is stopped and the
		// coroutine finishes only after the window's OK dialog does; the window is disposed on
		// leaving the using block.
		Singleton<UIModalManager>.Instance.StopLoading();
		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(message, NLText.OK));
		}
	}
}
