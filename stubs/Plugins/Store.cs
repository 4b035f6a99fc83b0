// Stand-in for the app store (App Store / Google Play billing) that IAPManager sells diamonds through.
// No store and no money here: it knows a fixed catalog of diamond packs (what the developer would have
// registered with the store), answers product look-ups from it, and answers every purchase "unpaid"
// (failed). Only a test's own call of SetNextPurchaseResult(true) lets the next purchase succeed.
using System.Collections.Generic;

public static class Store
{
	/// <summary>A product as the store describes it.</summary>
	public sealed class Product
	{
		public Product(int id, string title, int count, int price)
		{
			Id = id;
			Title = title;
			Count = count;
			Price = price;
		}

		/// <summary>The product id (the game's payment_item_id).</summary>
		public int Id { get; }
		public string Title { get; }
		/// <summary>Diamonds in the pack.</summary>
		public int Count { get; }
		/// <summary>Price in yen.</summary>
		public int Price { get; }
		public string PriceString { get { return "¥" + Price.ToString("N0"); } }
	}

	/// <summary>The store's answer to a purchase.</summary>
	public sealed class PurchaseResult
	{
		/// <summary>Was the purchase paid? (Unpaid unless a test said otherwise.)</summary>
		public bool Paid { get; internal set; }
		/// <summary>The product asked for, or null if the store doesn't sell it.</summary>
		public Product Product { get; internal set; }
		/// <summary>A receipt for a paid purchase ("" otherwise).</summary>
		public string Receipt { get; internal set; } = "";
	}

	static readonly List<Product> catalog = new List<Product>
	{
		new Product(1, "ダイヤ1個", 1, 120),
		new Product(2, "ダイヤ6個", 6, 600),
		new Product(3, "ダイヤ12個", 12, 1200),
		new Product(4, "ダイヤ25個", 25, 2400),
		new Product(5, "ダイヤ52個", 52, 4800),
		new Product(6, "ダイヤ110個", 110, 9800),
	};

	static readonly object gate = new object();
	static bool nextPaid;
	static int receiptNumber;

	/// <summary>The products of the catalog among the ids asked for, in the order asked.</summary>
	public static List<Product> GetProducts(IEnumerable<int> ids)
	{
		var found = new List<Product>();
		if (ids == null) return found;
		foreach (int id in ids)
		{
			Product p = catalog.Find(x => x.Id == id);
			if (p != null && !found.Contains(p)) found.Add(p);
		}
		return found;
	}

	/// <summary>Buys a product: unpaid, unless a test set the next purchase to be paid.</summary>
	public static PurchaseResult Purchase(int productId)
	{
		var result = new PurchaseResult { Product = catalog.Find(x => x.Id == productId) };
		lock (gate)
		{
			if (result.Product != null && nextPaid)
			{
				result.Paid = true;
				result.Receipt = "receipt-" + (++receiptNumber) + "-" + productId;
			}
			nextPaid = false;
		}
		return result;
	}

	/// <summary>For tests only: whether the next purchase is paid (it then reverts to unpaid).</summary>
	public static void SetNextPurchaseResult(bool paid)
	{
		lock (gate) nextPaid = paid;
	}
}
