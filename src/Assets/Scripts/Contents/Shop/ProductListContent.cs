/*
 * Shows the purchasable products once the in-app purchase manager is initialized, and asks for the
 * player's age category first if the screen was opened without one. Picking a category reopens
 * this screen with a ProductListArgument, and only then is the list shown. Tapping a product
 * checks a monthly limit for age categories 0 and 1, then runs BuyDiamond. BuyDiamond checks
 * version and maintenance, buys through IAPManager and returns to the previous content. isBuy,
 * buyCoroutine and initializeCoroutine are shared between the handlers, the coroutines and
 * deactivation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProductListContent : NLContents {
	[SerializeField] private GameObject loadingPanel;
	[SerializeField] private PurchaseListContent listContent;
	[SerializeField] private GameObject ageVerification;

	private int? ageCategory = null;
	/// <summary>
	/// Set while a purchase runs so that further taps in selectedNode start no second BuyDiamond;
	/// cleared in ContentActive and when BuyDiamond ends.
	/// </summary>
	private bool isBuy = false;

	private List<PurchaseListNodeData> nodeDataList = new List<PurchaseListNodeData>();

	Coroutine initializeCoroutine = null;
	Coroutine buyCoroutine = null;

	bool waitPurchase = false;

	public override void ContentActive(ContentsArgument arg) {
		base.ContentActive(arg);

		isBuy = false;

		if (Singleton<IAPManager>.Instance.IsInitialized()) {
			loadingPanel.SetActive(false);

			if (initializeCoroutine != null) {
				StopCoroutine(initializeCoroutine);
			}
			initializeCoroutine = null;

			// Without a ProductListArgument no age category is known, so the age panel is shown
			// instead of the list.
			if (arg is ProductListArgument) {
				var contentArg = arg as ProductListArgument;
				ageCategory = contentArg.AgeCategory;

				nodeDataList = Singleton<IAPManager>.Instance.GetPurchaseNodeList();
				listContent.Active(contentType, nodeDataList, selectedNode);
			} else {
				ageCategory = null;
				ageVerification.SetActive(true);
			}
		} else {
			if (initializeCoroutine != null) {
				StopCoroutine(initializeCoroutine);
			}

			loadingPanel.SetActive(true);
			// The polling coroutine is started before InitializeIAP is called. It checks
			// IsInitialized once per second and, once that returns true, builds the same view as
			// the initialized branch.
			initializeCoroutine = StartCoroutine(WaitIAPInitialize(arg));
			Singleton<IAPManager>.Instance.InitializeIAP(Singleton<DataManager>.Instance.GetProductList(), Singleton<DataManager>.Instance.ProductVersion, IAPInitializeCompletedHandler);
		}
	}

	private IEnumerator WaitIAPInitialize(ContentsArgument arg) {
		while (!Singleton<IAPManager>.Instance.IsInitialized()) {
			yield return new WaitForSeconds(1.0f);
		}

		loadingPanel.SetActive(false);

		if (arg is ProductListArgument) {
			var productArg = arg as ProductListArgument;
			ageCategory = productArg.AgeCategory;

			nodeDataList = Singleton<IAPManager>.Instance.GetPurchaseNodeList();
			listContent.Active(contentType, nodeDataList, selectedNode);
		} else {
			ageCategory = null;
			ageVerification.SetActive(true);
		}

		initializeCoroutine = null;
	}

	private void IAPInitializeCompletedHandler(bool success) {
		// On failure the player can only go back, because the window's OK runs InitializeError,
		// which returns to the previous content. Success needs no action here because
		// WaitIAPInitialize polls for it.
		if (!success) {
			var window = Singleton<UIModalManager>.Instance.CreateModalWindow();
			window.ShowSingleButtonWindow("\n購入処理を開始できませんでした。\n", "OK", InitializeError);
			return;
		}
	}

	private void InitializeError() {
		Singleton<ContentsManager>.Instance.ReturnContents();
	}

	public override void ContentDeactive(ContentTypes nextContent) {
		nodeDataList.Clear();

		ageCategory = null;
		ageVerification.SetActive(false);
		listContent.Deactive();

		if (initializeCoroutine != null) {
			StopCoroutine(initializeCoroutine);
		}
		initializeCoroutine = null;
		loadingPanel.SetActive(false);

		// BuyDiamond starts a loading overlay, so the overlay is stopped here when the purchase
		// coroutine is cut short.
		if (buyCoroutine != null) {
			Singleton<UIModalManager>.Instance.StopLoading();
			StopCoroutine(buyCoroutine);
		}
		buyCoroutine = null;

		base.ContentDeactive(nextContent);
	}

	public void AgeVerificationButtonTapped(int category) {
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		var arg = new ProductListArgument();
		arg.Sender = contentType;
		arg.AgeCategory = category;

		// Reopening ProductList with the chosen category makes ContentActive take the list branch.
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.ProductList, arg);
	}

	protected virtual void selectedNode(int itemCount, NodeController node) {
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		if (node is PurchaseListNodeController) {
			var castNode = node as PurchaseListNodeController;
			if (castNode.Id != null) {
				// The limit applies only when both price and category are known and the category
				// is 0 (limit 5000) or 1 (limit 20000). For example, a billed amount of 4000 plus
				// a price of 1200 gives 5200, which exceeds 5000 and is refused. This check runs
				// before the isBuy guard.
				if (castNode.Price.HasValue && ageCategory.HasValue) {
					if (ageCategory.Value == 0 || ageCategory.Value == 1) {
						int ageLimitPrice = ageCategory.Value == 0 ? 5000 : 20000;
						int currentPrice = Singleton<DataManager>.Instance.BillingAmount + castNode.Price.Value;
						if (currentPrice > ageLimitPrice) {
							var window = Singleton<UIModalManager>.Instance.CreateModalWindow();
							window.ShowSingleButtonWindow("\n今月の購入限度額を超えているため、\n購入することができません。", "戻る", AmountOver);
							return;
						}
					}
				}

				if (isBuy) {
					return;
				}

				isBuy = true;
				buyCoroutine = StartCoroutine(BuyDiamond(castNode.Id.Value));

			}
		}
	}

	protected void AmountOver() {
		Singleton<ContentsManager>.Instance.ReturnContents();
	}

	private IEnumerator BuyDiamond(int id) {
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);

		var versionMaintenanceCheck = Singleton<GameManager>.Instance.VersionMaintenance();
		yield return StartCoroutine(versionMaintenanceCheck);
		// Current holds the check's final yielded value once the coroutine has finished.
		var vmResponse = versionMaintenanceCheck.Current as VersionMaintenanceResponse;
		if (vmResponse.ChangeTitleScene) {
			Singleton<UIModalManager>.Instance.StopLoading();

			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			PurchaseCompletedHandler(false);
			yield break;
		}
		if (vmResponse.IsError) {
			Singleton<UIModalManager>.Instance.StopLoading();

			PurchaseCompletedHandler(false);
			buyCoroutine = null;
			isBuy = false;
			yield break;
		}

		// When purchases are disabled only a notice is shown, and the flow still ends by returning
		// to the previous content.
		if (Singleton<GameManager>.Instance.PurchaseEnable) {
			var purchase = Singleton<IAPManager>.Instance.BuyConsumable(id, ageCategory.Value);
			yield return StartCoroutine(purchase);
		} else {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nただいまのお時間は、\nダイヤ購入をご利用いただけません。\n", "OK"));
			}
		}

		Singleton<UIModalManager>.Instance.StopLoading();

		PurchaseCompletedHandler(false);
		isBuy = false;
		buyCoroutine = null;

		Singleton<ContentsManager>.Instance.ReturnContents();
	}

	private void PurchaseCompletedHandler(bool success) {
		waitPurchase = false;
	}
}
