// Stand-in for the Day7 SDK's Day7InappManager (in-app billing; the scripts reach it through their
// own Singleton<Day7InappManager>). It answers unpaid: InappPurchase only logs
// ("Day7InappManager InappPurchase <id>") and PurchaseSucceedEvent is never raised by the
// stand-in. TEST-ONLY hook: Day7InappManager.RaisePurchaseSucceeded(productId) raises it, as the
// store would after a paid purchase; nothing in the stand-in or the game calls it.
using System;
using Day7AdPlugin;
using UnityEngine;

public class Day7InappManager : MonoBehaviour
{
	public class Product
	{
		public string product_id;
	}

	public static event Action<Product> PurchaseSucceedEvent;

	public void InappPurchase(string productId)
	{
		Debug.Log("Day7InappManager InappPurchase " + productId);
	}

	/// <summary>Test-only: raises PurchaseSucceedEvent for a product with this id.</summary>
	public static void RaisePurchaseSucceeded(string productId)
	{
		Product product = new Product();
		product.product_id = productId;
		foreach (Action<Product> h in PluginAnswers.Live(PurchaseSucceedEvent)) h(product);
	}
}
