/*
 * Sells three non-consumable unlocks through Unity IAP and exposes their ownership and prices as
 * static state. Constructing a StoreManager resets the flags and fallback prices, registers the
 * product ids and starts initialization with itself as listener. OnInitialized then stores the
 * controller, marks any product that carries a receipt as owned and copies its localized price.
 * The Purchase methods start a purchase through that stored controller, so they depend on
 * OnInitialized having run first. ProcessPurchase sets the owned flag and redraws the store menu.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using HSGlobals;

public class StoreManager : UnityEngine.Purchasing.IStoreListener
{

	#region statics
	public static bool IsSurvivalPurchased;
	public static float PriceSurvival;
	public static bool IsBossRunPurchased;
	public static float PriceBossRun;
	public static bool IsRetroGraphicsPurchased;
	public static float PriceRetroGraphics;


	/// <summary>
	/// Each id is compared ordinally with the product definitions that Unity IAP returns, and with
	/// the purchased product in ProcessPurchase.
	/// </summary>
	public static string kProductIDSurvival = "com.calradex.nonconsumable.survival";
    public static string kProductIDBossRun = "com.calradex.nonconsumable.bossrun";
    public static string kProductIDRetroGraphics = "com.calradex.nonconsumable.retrographics";

	/// <summary>
	/// This is set only in OnInitialized, and the Purchase methods call through it directly.
	/// </summary>
	public static IStoreController m_controller; // The Unity Purchasing system.

	#endregion

	#region class methods

	/// <summary>
	/// Every construction resets all three owned flags to false and all prices to 1.99 until
	/// OnInitialized supplies the store's values again.
	/// </summary>
	public StoreManager()
	{
		IsSurvivalPurchased = false;
		PriceSurvival = 1.99f;
		IsBossRunPurchased = false;
		PriceBossRun = 1.99f;
		IsRetroGraphicsPurchased = false;
		PriceRetroGraphics = 1.99f;

		Debug.Log("Store: Adding IAP Products");
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(kProductIDSurvival, ProductType.NonConsumable);
		builder.AddProduct(kProductIDBossRun, ProductType.NonConsumable);
		builder.AddProduct(kProductIDRetroGraphics, ProductType.NonConsumable);
		// Initialization is asynchronous and ends in either OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	public static bool IsStoreEnabled
	{
		get
		{
			return true;
		}
	}

	#region interface implements

	// Called when Unity IAP is ready to make purchases.
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("Store: OnInitialized");
		m_controller = controller;

		//iterate products
		foreach (var item in controller.products.all)
		{
			// Each product is matched by exact id, and one that holds a receipt counts as owned.
			// This is how earlier purchases show as owned at start-up.
			if (string.CompareOrdinal(item.definition.id, kProductIDSurvival) == 0)
			{
				if (item.hasReceipt)//check it receipt
				{
					IsSurvivalPurchased = true;
				}
				// localizedPrice is a decimal in the store's local currency, narrowed here to
				// float.
				PriceSurvival = (float)(item.metadata.localizedPrice);
			}
			if (string.CompareOrdinal(item.definition.id, kProductIDBossRun) == 0)
			{
				if (item.hasReceipt)//check it receipt
				{
					IsBossRunPurchased = true;
				}
				PriceBossRun = (float)(item.metadata.localizedPrice);
			}
			if (string.CompareOrdinal(item.definition.id, kProductIDRetroGraphics) == 0)
			{
				if (item.hasReceipt)//check it receipt
				{
					IsRetroGraphicsPurchased = true;
				}
				PriceRetroGraphics = (float)(item.metadata.localizedPrice);
			}
			Debug.Log(item.metadata.localizedTitle);
			Debug.Log(item.metadata.localizedDescription);
			Debug.Log(item.metadata.localizedPriceString);
		}
	}

    public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializationFailureReason: " + error);
	}

	#endregion

	#region reload and update UI

	public static void LoadStorePurchases()
	{
		if (!IsStoreEnabled)
		{
			return;
		}
		// The first read creates the store manager, which starts the billing service.
		StoreManager store = GameGlobals.storeManager;
	}

	/// <summary>
	/// Pops up the survival purchase confirmation window.
	/// </summary>
	public static bool PurchaseSurvival()
	{
		if (!IsStoreEnabled)
		{
			Debug.LogFormat("Store Not Enabled");
			return false;
		}

		// An owned product returns false before any store call, so the caller can tell that no
		// purchase window opened.
		if (IsSurvivalPurchased)
		{
			Debug.LogFormat("SurvivalIsAlreadyPurchased");
			return false;
		}

		Debug.LogFormat("Initiating Purchase:{0}", kProductIDSurvival);
		m_controller.InitiatePurchase(kProductIDSurvival);
		return true;
	}
	/// <summary>
	/// Pops up the boss run purchase confirmation window.
	/// </summary>
	public static bool PurchaseBossRun()
	{
		if (!IsStoreEnabled)
		{
			Debug.LogFormat("Store Not Enabled");
			return false;
		}

		if (IsBossRunPurchased)
		{
			Debug.LogFormat("BossRunIsAlreadyPurchased");
			return false;
		}

		Debug.LogFormat("Initiating Purchase:{0}", kProductIDBossRun);
		m_controller.InitiatePurchase(kProductIDBossRun);
		return true;
	}

	/// <summary>
	/// Pops up the retro graphics purchase confirmation window.
	/// </summary>
	public static bool PurchaseRetroGraphics()
	{
		if (!IsStoreEnabled)
		{
			return false;
		}

		if (IsRetroGraphicsPurchased)
		{
			return false;
		}

		m_controller.InitiatePurchase(kProductIDRetroGraphics);
		return true;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Flags are only ever set to true here; only a new StoreManager sets them back to false.
		if (string.CompareOrdinal(e.purchasedProduct.definition.id, kProductIDSurvival) == 0)
		{
			IsSurvivalPurchased = true;
		}
		if (string.CompareOrdinal(e.purchasedProduct.definition.id, kProductIDBossRun) == 0)
		{
			IsBossRunPurchased = true;
		}
		if (string.CompareOrdinal(e.purchasedProduct.definition.id, kProductIDRetroGraphics) == 0)
		{
			IsRetroGraphicsPurchased = true;
		}

		// Only the first store menu found is redrawn, and nothing is redrawn if no menu is open.
		MenuStoreOptionsRun[] options = UnityEngine.Object.FindObjectsOfType<MenuStoreOptionsRun>();
		if (options != null && options.Length > 0)
		{
			options[0].RenderInAppPurchases();
		}

		// Complete tells Unity IAP the purchase is finished, so it is not delivered to
		// ProcessPurchase again.
		return PurchaseProcessingResult.Complete;///ignore verification semantics for now
	}
	public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
	{
		// A failed purchase changes no ownership flag, and the PurchasingUnavailable case takes no
		// action either.
		if (p == PurchaseFailureReason.PurchasingUnavailable)
		{
		}
	}
}

#endregion
#endregion
