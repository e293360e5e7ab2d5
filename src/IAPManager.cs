/*
 * Singleton store listener for Unity IAP. Init registers every id in productIds as non-consumable,
 * sets the Google Play public key and starts asynchronous initialization. OnInitialized then keeps
 * the controller, syncs the remove-ads flag from the first product's receipt and replaces the
 * displayed price. BuyProduct stores one pair of result callbacks that ProcessPurchase or
 * OnPurchaseFailed later invoke, and RestorePurchases works only on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class IAPManager : MonoSingleton<IAPManager>, IStoreListener
{
	/// <summary>
	/// Given to the Google Play configuration in Init.
	/// </summary>
	public const string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
	public IStoreController m_Controller;                          // The Unity Purchasing system.
	private IAppleExtensions m_AppleExtensions;
	private bool m_PurchaseInProgress;
	/// <summary>
	/// Only one success/fail pair is held; a second BuyProduct call replaces it, so the results of
	/// the earlier purchase go to the newer callbacks.
	/// </summary>
	private System.Action<PurchaseEventArgs> actionPurchaseSuccess;
	private System.Action<PurchaseFailureReason> actionPurchaseFail;

	public bool IsStoreInitialized;
	private int m_SelectedItemIndex = -1;

	public bool IOSCanMakePayments = true;

	// Product identifiers for all products capable of being purchased
	private string[] productIds = new string[]
			{
				"smile_ball"
			};

	/// <summary>
	/// Returned by GetLocalizedPrice until OnInitialized swaps in the store's localized price for
	/// product 0.
	/// </summary>
	private string price = "$3.29.";

	public override void Init()
	{
		Debug.Log(" iap awake");
		base.Init();
		StandardPurchasingModule module;

		module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);
		IOSCanMakePayments = builder.Configure<IAppleConfiguration>().canMakePayments;

		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(publicKey);

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		for (int i = 0; i < productIds.Length; i++)
		{
			// Each product gets no separate store-specific id, so GetProduct and BuyProduct can
			// find it with WithStoreSpecificID using the same string.
			builder.AddProduct(productIds[i], ProductType.NonConsumable);
		}

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);

		Debug.Log("Awake Complete");

		// Keeps this listener alive across scene loads, since initialization and purchase
		// callbacks arrive later.
		DontDestroyOnLoad(gameObject);
	}

	public string GetLocalizedPrice()
	{
		return price;
	}

	/// <summary>
	/// Needs an initialized store, because GetProduct returns null before OnInitialized.
	/// </summary>
	public bool GetPurchased(int index)
	{
		return GetProduct(index).hasReceipt;
	}

	public string GetProductId(int index)
	{
		return productIds[index];
	}

	public Product GetProduct(int storeIdIndex)
	{
		if (m_Controller == null)
			return null;

		return m_Controller.products.WithStoreSpecificID(productIds[storeIdIndex]);
	}

	public void BuyProduct(string productId, System.Action<PurchaseEventArgs> success, System.Action<PurchaseFailureReason> fail)
	{
		m_PurchaseInProgress = true;
		actionPurchaseSuccess = success;
		actionPurchaseFail = fail;
		// m_Controller is null until OnInitialized, so buying requires a completed initialization.
		m_Controller.InitiatePurchase(m_Controller.products.WithStoreSpecificID(productId));
	}
	public void BuyProduct(int storeIdIndex, System.Action<PurchaseEventArgs> success, System.Action<PurchaseFailureReason> fail)
	{
		m_PurchaseInProgress = true;
		actionPurchaseSuccess = success;
		actionPurchaseFail = fail;
		m_Controller.InitiatePurchase(m_Controller.products.WithStoreSpecificID(productIds[storeIdIndex]));
	}

	//
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		IsStoreInitialized = true;

		// Overall Purchasing system, configured with products for this application.
		m_Controller = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

		Debug.Log("Available items: " + controller.products.all.Length);

		foreach(var item in controller.products.all)
		{
			Debug.Log("item : " + item.ToString());
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ",
						new[]
					{
						item.metadata.localizedTitle,
						item.metadata.localizedDescription,
						item.metadata.isoCurrencyCode,
						item.metadata.localizedPrice.ToString(),
						item.metadata.localizedPriceString
					}));
			}
		}

		// Selects the first product whenever the store returned any.
		if (m_Controller.products.all.Length > 0)
		{
			m_SelectedItemIndex = 0;
		}

		for (int i = 0; i < m_Controller.products.all.Length; i++)
		{
			Product l_Item = m_Controller.products.all[i];
			string s = string.Format("{0} - {1} - {2}",
					l_Item.metadata.localizedTitle,
					l_Item.metadata.localizedPriceString,
					l_Item.hasReceipt
				);
			Debug.Log(s);
			// Only product 0 drives the remove-ads state. The saved flag is written either way, so
			// a missing receipt stores false over an earlier true, while ShopBtnsState1 is set to
			// 2 only when a receipt exists.
			if (i == 0)
			{
				if (l_Item.hasReceipt)
				{
					PlayerPrefs.SetInt("ShopBtnsState1", 2);
				}
				AdmobManager.isRemoveAdsPurchased = l_Item.hasReceipt;
				ObscuredPrefs.SetBool("IS_REMOVE_ADS_PURCHASED", AdmobManager.isRemoveAdsPurchased);
				ObscuredPrefs.Save();
			}
		}

		// Reads product 0 through the singleton instance and replaces the fixed default price
		// string.
		price = Instance.GetProduct(0).metadata.localizedPriceString;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
		// again; the success callback runs only if BuyProduct set one.
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("Receipt: " + e.purchasedProduct.receipt);

		m_PurchaseInProgress = false;

		if (actionPurchaseSuccess != null)
			actionPurchaseSuccess(e);

		return PurchaseProcessingResult.Complete;
	}
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log(string.Format("Purchase failed: {0}", item.definition.id));
		Debug.Log(r);

		m_PurchaseInProgress = false;

		if (actionPurchaseFail != null)
			actionPurchaseFail(r);
	}
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// AppNotKnown keeps the reason Unknown. The failure goes to the purchase-fail callback,
		// which exists only if BuyProduct was called earlier.
		PurchaseFailureReason l_Reason = PurchaseFailureReason.Unknown;
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			l_Reason = PurchaseFailureReason.PurchasingUnavailable;
			Debug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			l_Reason = PurchaseFailureReason.ProductUnavailable;
			Debug.Log("No products available for purchase!");
			break;
		}

		if (actionPurchaseFail != null)
			actionPurchaseFail(l_Reason);
	}

	private bool isInitialized()
	{
		// Also requires the Apple extension, so restoring is refused until OnInitialized has
		// stored both.
		return m_Controller != null && m_AppleExtensions != null;
	}

	public void RestorePurchases()
	{
		if (!isInitialized())
		{
			return;
		}

		// On other platforms the call does nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer)
		{
			m_AppleExtensions.RestoreTransactions((result) => {
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					if (result)
					{
					// This does not mean anything was restored,
					// merely that the restoration process succeeded.
					Debug.Log("RestorePurchases success");
						for (int i = 0; i < m_Controller.products.all.Length; i++)
						{
							Product p = m_Controller.products.all[i];
							string s = string.Format("{0} - {1} - {2}",
									p.metadata.localizedTitle,
									p.metadata.localizedPriceString,
									p.hasReceipt
								);
							Debug.Log(s);
							// When product 0 has a receipt and the StageSelect scene is active,
							// its console is told the purchase succeeded; otherwise the result is
							// only logged.
							if(i == 0 && p.hasReceipt)
							{
                                Debug.Log("hasReceipt true");
								if (SceneManager.GetActiveScene().name == "StageSelect")
								{
									GameObject.Find("StageSelectConsole").GetComponent<StageSelectConsole>().PurchaseSuccess(p.hasReceipt);
								}
							}
						}
						}
					else
					{
					// Restoration failed.
					Debug.Log("RestorePurchases failed");
					}
				});
		}
	}

	private void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
	}
}
