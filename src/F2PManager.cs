using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.branevia.retroracers.model.item.game.city;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Controls the free-to-play in-game state.
/// </summary>
internal class F2PManager : MonoBehaviour {
	/// <summary>
	/// Static, so it outlives this instance; once set, later instances skip billing setup in Awake
	/// and start unlocked.
	/// </summary>
	private static bool m_receiptValidated	= false;

	[SerializeField] private GameObject		IOSReceiptValidatorGO = null;

	#region Member Variables.
	[SerializeField] private UnityEngine.EventSystems.EventTrigger m_callTrigger = null;

	[SerializeField] private List<string>	m_freeCups	= null;
	[SerializeField] private List<string>	m_freeCities= null;
	[SerializeField] private List<string>	m_freeRaces = null;

	// True when the game is unlocked (meaning that the user bought the in-game purchase).
	private bool m_gameUnlocked		= false;

	// True when a billing transaction is pending. Prevents opening of other menus.
	private static bool m_transactionPending	= false;

	private BillingProduct[] m_products = null;
	private LogglyEntry.LoggedOperation m_currentOperation;
	private BillingProduct m_unlockGameProduct = null;
	#endregion Member Variables.



	#region Events.
	public event System.Action OnGameUnlock;
	private event System.Action<bool> m_onRestoreResult;
	#endregion Events.



	#region Properties.
	// Getter for the Is Game Unlocked property.
	internal bool IsGameUnlocked {
		get { return m_gameUnlocked; }
	}

	// Getter for the Is Transaction Pending property.
	internal static bool IsTransactionPending {
		get { return m_transactionPending; }
	}
	#endregion Properties.



	#region Unity Methods.
	// Called when this object is created.
	private void Awake() {
		if(m_receiptValidated) {
			m_gameUnlocked = true;
		} else {
			// Fetch the product ID again whenever remote settings change.
			RemoteSettings.Updated += () => {
				StartCoroutine(GetProductId());
			};
			StartCoroutine(GetProductId());

			// The requested products are always available in any instance
			m_products = VoxelBusters.NativePlugins.NPSettings.Billing.Products;

			// Register for In-App purchase products request.
			// Using native plugin without platform targets to avoid playmaker compilation errors
			NPBinding.Billing.RequestForBillingProducts(m_products);

			TextLocalization.Init(); // warning - we need to make sure this happens before we evaluate the game lock status
			m_gameUnlocked = UserProfilePersistence.Instance.IsGameUnlocked();
		}

		// Reset the transaction pending flag.
		m_transactionPending = false;
	}

	string buyProductId;

	System.Collections.IEnumerator GetProductId(){
		string targetUrl = "https://content.example/config/active_fullgameunlock_sku_android";
		UnityWebRequest www = UnityWebRequest.Get(targetUrl);
		yield return www.SendWebRequest();
		// On a network or HTTP error, a fixed default product ID is used.
		if(www.isNetworkError || www.isHttpError) {
			buyProductId = "hc_full_game_unlock";
			Debug.Log(www.error);
		}
		else {
			// Strips line breaks from the response body so the ID can match store product
			// identifiers exactly.
			buyProductId = www.downloadHandler.text.Replace("\r", String.Empty).Replace("\n", String.Empty);
		}
	}

    /// <summary>
    /// Awake reads this flag, so it only affects instances created after the call.
    /// </summary>
    internal static void SetReceiptValidated() {
		m_receiptValidated = true;
	}

	/// <summary>
	/// When already unlocked, the callback gets true at once and the store is not contacted.
	/// </summary>
	internal void RestorePurchase(System.Action<bool> p_callback) {
		if(m_gameUnlocked) {
			p_callback.SafeCall(true);
			return;
		}

        LogglyOutputHandler.CurrentOperation = LogglyEntry.LoggedOperation.RestorePurchase;
        LogglyOutputHandler.Log("[F2PManager] Attempting to restore purchase.");

        ConnectionFeedbackManager.ShowFullscreenFeedback();

		// Callbacks accumulate until a transaction result or the already-purchased path invokes
		// them once and clears them.
		m_onRestoreResult += p_callback;

		m_transactionPending = true;

		// Using native plugin without platform targets to avoid playmaker compilation errors
		NPBinding.Billing.RestoreCompletedTransactions();
	}

	// Method called when this object gets enabled in the scene.
	private void OnEnable() {
		// Register to native events.
		Billing.DidFinishProductsRequestEvent		+= BillingProductsRequestFinishedEvent;
		Billing.DidReceiveTransactionInfoEvent		+= TransactionFinishedEvent;
		Billing.DidFinishRestoringPurchasesEvent	+= DidFinishRestoringPurchasesEvent;
	}

	// Method called when this object finishes retrieving restored purchases.
	private void DidFinishRestoringPurchasesEvent(BillingTransaction[] _transactions, string _error){
		// Finishing a restore always runs the buy flow, which either confirms ownership or starts
		// a purchase.
		BuyGameMobileAndTVBundle();
	}

	// Method called when this object gets disabled in the scene.
	private void OnDisable() {
		// Unsubscribe from native events.
		Billing.DidFinishProductsRequestEvent		-= BillingProductsRequestFinishedEvent;
		Billing.DidReceiveTransactionInfoEvent		-= TransactionFinishedEvent;
		Billing.DidFinishRestoringPurchasesEvent	-= DidFinishRestoringPurchasesEvent;

	}
	#endregion Unity Methods.



	#region Gameplay Methods.
	// Calls the unlock pop up, if the game is locked.
	internal void ShowUnlockPopup() {
		// Show the unlock game pop up, if the game is locked.
		if(!m_gameUnlocked) {
			// Use the CallTrigger object, which already contains the trigger events necessary to show the poup.

            // Call the NewSplashScreen ShowUnlockPopup via a click event on the unlock button.
            m_callTrigger.OnPointerClick(null);
		}
	}

	internal void BuyGameMobileAndTVBundle() {
		// Requests both flags at once; UnlockGame then keeps the unlock for whichever one matches
		// this platform.
		StartCoroutine(BuyProduct(UserProfile.UnlockMode.MobileUnlock | UserProfile.UnlockMode.TvUnlock));
	}

	// Buys the In-App Purchase required to unlock the game, using the current product ID.
	private IEnumerator BuyProduct(UserProfile.UnlockMode p_unlockMode) {
		// Block new transactions while the product is being bought.
		m_transactionPending = true;

		// Check if it has been already bought.
		if(NPBinding.Billing.IsProductPurchased("hc_full_game_unlock") || NPBinding.Billing.IsProductPurchased("hc_full_game_unlock_50off")) {
			UnlockGame(p_unlockMode, true);

			m_onRestoreResult.SafeCall(true);
			m_onRestoreResult = null;
			yield break;
		}

        ConnectionFeedbackManager.ShowFullscreenFeedback();

		// Fetches the product ID again and waits for it, so the purchase uses the latest remote
		// value.
		yield return StartCoroutine(GetProductId());
        LogglyOutputHandler.CurrentOperation = LogglyEntry.LoggedOperation.BuyGame;

		Debug.Log("[F2PManager] Buying product " + buyProductId);

        LogglyOutputHandler.Log("[F2PManager] Attempting to buy product " + buyProductId);

        // Using native plugin without platform targets to avoid playmaker compilation errors
		NPBinding.Billing.BuyProduct(_regProductsList.FirstOrDefault(prod => prod.ProductIdentifier == buyProductId));
	}

	// Checks whether a city is available or not.
	internal bool IsAvailable(City p_city) {
		// Game unlocked -> all cities are available.
		if(m_gameUnlocked) {
			return true;
		}

		// Check all available cities.
		for(int i = 0 ; i < m_freeCities.Count ; i++) {
			// Cities are matched by ItemId against the serialized free list.
			if(m_freeCities[i].Equals(p_city.ItemId)) {
				return true;
			}
		}

		return false;
	}

	// Unlocks the full game.
	private void UnlockGame(UserProfile.UnlockMode p_unlockMode, bool p_showPopup = true) {
		// Return if the game is already unlocked.
		if(m_gameUnlocked) {
			return;
		}

        // The unlock is persisted with its mode even when it does not apply here. m_gameUnlocked
        // is set only if the mode matches this platform.
        UserProfilePersistence.Instance.SetUnlockedFullGame(true, p_unlockMode);

        if(IsUnlockedInThisPlatform(p_unlockMode)) {
            m_gameUnlocked = true;

            // Call the event.
            OnGameUnlock.SafeCall();

            // Show a message, if desired.
            if(p_showPopup) {
                ModalManager.AddModal(TextLocalization.Localize("game_unlocked_title"), TextLocalization.Localize("game_unlocked_text"), null, 1, null);
            }
        }
	}
	#endregion Gameplay Methods.



	#region Billing Methods.
    BillingProduct[] _regProductsList;

    private void BillingProductsRequestFinishedEvent(BillingProduct[] p_regProductsList, string p_error) {
        _regProductsList = p_regProductsList;
		// Check for errors.
		if(string.IsNullOrEmpty(p_error)) {
			// Print all retrieved products.
			Debug.Log("[F2PManager] Retrieved billing products list. Found " + p_regProductsList.Length + " products.");
			foreach(var _product in p_regProductsList) {
				Debug.LogFormat(" - Name:{0} Id:{1} Price:{2}", _product.Name, _product.ProductIdentifier, _product.Price);
			}
		}
		// Error found.
		else {
			Debug.LogError("[F2PManager] Error retrieving billing products request: " + p_error);
		}

		// Restore runs whether or not the product request failed. Its completion calls
		// BuyGameMobileAndTVBundle, so the buy flow follows every product list refresh.
		NPBinding.Billing.RestoreCompletedTransactions();
	}

	// Method called when a transaction finishes.
	private void TransactionFinishedEvent(BillingTransaction[] p_finishedTransactions, string p_error) {
		bool t_success = false;
		UserProfile.UnlockMode t_unlockMode = UserProfile.UnlockMode.None;

		// No errors, treat transactions.
		if(string.IsNullOrEmpty(p_error)) {
			// Check all transactions.
			Debug.Log("[F2PManager] Transaction finished event. Checking " + p_finishedTransactions.Length + " transactions...");
			foreach(BillingTransaction _transaction in p_finishedTransactions) {
				Debug.Log("[F2PManager]     Checking transaction: " + _transaction);
				// Check the state.
				switch(_transaction.TransactionState) {
					// Successful purchase.
					case eBillingTransactionState.PURCHASED:
						Debug.Log("[F2PManager]     PURCHASED! (Receipt: " + _transaction.TransactionReceipt + ")");

						// Update flag.
						if(!t_success && IsProductIDAvailable(_transaction.ProductIdentifier)) {
							t_success = true;
							t_unlockMode |= UnlockModeByProductID(_transaction.ProductIdentifier);
						}

						break;

					// Failed purchase.
					case eBillingTransactionState.FAILED:
						Debug.Log("[F2PManager]     FAILED " + _transaction.Error + " (Receipt: " + _transaction.TransactionReceipt + ")");
                        LogglyOutputHandler.Log("[F2PManager] Transaction FAILED. Error: " + _transaction.Error + " (Receipt: " + _transaction.TransactionReceipt + ")");

                        break;

                    // Restored transaction.
                    case eBillingTransactionState.RESTORED:
						Debug.Log("[F2PManager]     RESTORED (Receipt: " + _transaction.TransactionReceipt + ")");

						// Update flag.
						if(!t_success && IsProductIDAvailable(_transaction.ProductIdentifier)) {
							t_success = true;
							t_unlockMode |= UnlockModeByProductID(_transaction.ProductIdentifier);
						}

						break;

					// Refunded purchase.
					case eBillingTransactionState.REFUNDED:
						Debug.Log("[F2PManager]     REFUNDED (Receipt: " + _transaction.TransactionReceipt + ")");
                        LogglyOutputHandler.Log("[F2PManager] Transaction REFUNDED. (Receipt: " + _transaction.TransactionReceipt + ")");

						break;

					// If any transaction wasn't done.
					default:
						Debug.Log("[F2PManager]     INVALID STATE (Receipt: " + _transaction.TransactionReceipt + ")");
						LogglyOutputHandler.Log("[F2PManager] INVALID TRANSACTION STATE. Error + " + _transaction.Error + " (Receipt: " + _transaction.TransactionReceipt + ")");
						break;
				}
			}
		}
		// There are errors.
		else {
			string t_errorMessage = "[F2PManager] Error completing transaction: " + p_error;
			Debug.Log(t_errorMessage);
			LogglyOutputHandler.Log(t_errorMessage);
		}

		// If it was successful, unlock the game.
		if(t_success) {
			UnlockGame(t_unlockMode, true);
		}

		// Call the callback.
		m_onRestoreResult.SafeCall(t_success);
		m_onRestoreResult = null;

		// Start the coroutine that stops blocking from opening menus.
		StartCoroutine(EndTransactionCR());

		// Tell the Connection Feedback Manager about the result, so it can hide the loading animation.
		ConnectionFeedbackManager.ReportConnectionResult(t_success);

		LogglyOutputHandler.FinishOperation(t_success);
	}

	// Coroutine that stops the transaction pending status after a short delay.
	private IEnumerator EndTransactionCR() {
		
		// Wait half a second.
		yield return new WaitForSeconds(0.5f);
		
		m_transactionPending = false;
	}

	public bool PlayerHasFullGameAnotherPlatform() {
		foreach(BillingProduct _product in m_products) {
			if(NPBinding.Billing.IsProductPurchased(_product) && IsProductIDFromSiblingPlatform(_product.ProductIdentifier)) {
				return true;
			}
		}
		return false;
	}

    #endregion Billing Methods.

    
    #region Util methods.

    // Returns whether the current platform can unlock the game using the given unlock mode.
    private bool IsUnlockedInThisPlatform(UserProfile.UnlockMode p_unlockMode) {
        // The given unlock mode is compatible with TV and the user is running on a TV.
        if(PlatformUtils.IsTV && ((p_unlockMode & UserProfile.UnlockMode.TvUnlock) == UserProfile.UnlockMode.TvUnlock)) {
            return true;
        }

        // The given unlock mode is compatible with Mobile.
        if(((p_unlockMode & UserProfile.UnlockMode.MobileUnlock) == UserProfile.UnlockMode.MobileUnlock)) {
            return true;
        }

        return false;
    }

	// Returns whether a product ID corresponds to one of the Full Game In-App purchases from the sibling platform.
	private bool IsProductIDFromSiblingPlatform(string p_productID) {
		// On TV the mobile-side IDs count as sibling purchases, and elsewhere the TV-side IDs do;
		// the bundle counts both ways.
		if(PlatformUtils.IsTV){
			switch(p_productID){
				case "com.galbelor.test001.unlockhalf_android":
				case "com.galbelor.test001.unlock_bundle":
				case "hc_full_game_unlock":
					return true;
			}
		} else {
			switch(p_productID){
				case "com.galbelor.test001.unlockfull_androidtv":
				case "com.galbelor.test001.unlockhalf_androidtv":
				case "com.galbelor.test001.unlock_bundle":
					return true;
			}
		}
		return false;
	}

	// Checks if a given product ID is available in the current device type.
	private bool IsProductIDAvailable(string p_productID) {
        // Mirrors IsProductIDFromSiblingPlatform: here each platform accepts its own IDs, and the
        // bundle is accepted on both.
        if(!PlatformUtils.IsTV) {
            switch(p_productID) {
                // Mobile products.
                case "com.galbelor.test001.unlockhalf_android":
                case "com.galbelor.test001.unlock_bundle":
                case "hc_full_game_unlock":
                    return true;
            }
        } else {
            switch(p_productID) {
                // TV products.
                case "com.galbelor.test001.unlockfull_androidtv":
                case "com.galbelor.test001.unlockhalf_androidtv":
                case "com.galbelor.test001.unlock_bundle":
                    return true;
            }
        }
        return false;
	}

	private UserProfile.UnlockMode UnlockModeByProductID(string p_productID){
		// IDs not listed below default to MobileUnlock. The bundle ID yields MobileUnlock |
		// TvUnlock.
		UserProfile.UnlockMode t_returnVal = UserProfile.UnlockMode.MobileUnlock;

		switch(p_productID){
			case "com.galbelor.test002.unlockhalf_ios":
			case "hc_full_game_unlock":
			case "hc_full_game_unlock_50off":
				t_returnVal = UserProfile.UnlockMode.MobileUnlock;
				break;
			case "com.galbelor.test002.unlock_bundle":
				t_returnVal = UserProfile.UnlockMode.MobileUnlock | UserProfile.UnlockMode.TvUnlock;
				break;
			case "com.galbelor.test002.unlockfull_tvos":
			case "com.galbelor.test002.unlockhalf_tvos":
				t_returnVal = UserProfile.UnlockMode.TvUnlock;
				break;
		}

		return t_returnVal;
	}
    #endregion Util methods.
}
