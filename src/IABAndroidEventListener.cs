/*
 * Routes the billing plugin's static events into the game: purchase outcomes go to one of two shop
 * screens, and every other event is only written to the game log. OnEnable subscribes a handler to
 * each of ten events on IABAndroidManager, and OnDisable removes the same ten, so this component
 * gets callbacks only while it is enabled. The success, cancel and failure handlers pick the
 * receiver from UIManager.instance.bMainGameStart and pass it a one-letter status: S, C or F.
 */
using UnityEngine;
using System.Collections;

public class IABAndroidEventListener : MonoBehaviour
{
	void OnEnable()
	{
		// The events are static, so a handler added here stays attached after this object is gone
		// unless the matching removal in OnDisable runs; keep the two lists in step when adding an
		// event.
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;

		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSignatureVerificationFailedEvent += purchaseSignatureVerificationFailedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.confirmationFailedEvent += confirmationFailedEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;

		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;

		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSignatureVerificationFailedEvent -= purchaseSignatureVerificationFailedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.confirmationFailedEvent -= confirmationFailedEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;

		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
	}


	void billingSupportedEvent( bool isSupported )
	{
		GameManager.instance.WriteLog ( "billingSupportedEvent: " + isSupported);
	}

	void purchaseSignatureVerifiedEvent( Hashtable payload )
	{
		// Both keys must be present in the payload: a missing key makes the Hashtable indexer
		// return null, and ToString then throws.
		var signedData = payload["signedData"].ToString();
		var signature = payload["signature"].ToString();

		GameManager.instance.WriteLog ( "purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature );
	}

	void purchaseSignatureVerificationFailedEvent( Hashtable payload )
	{
		var signedData = payload["signedData"].ToString();
		var signature = payload["signature"].ToString();

		GameManager.instance.WriteLog ( "purchaseSignatureVerificationFailedEvent. signedData: " + signedData + ", signature: " + signature );
	}

	public void purchaseSucceededEvent( string productId, string developerPayload )
	{
		// While the main game is running, the in-game crystal popup receives the result; otherwise
		// the shop's crystal purchase control does. Cancel and failure use the same split.
		if (UIManager.instance.bMainGameStart) {
			GameCrystalShopPop.instance.RecvGoogleData (productId, developerPayload, "S");
			Debug.Log ("purchaseSucceededEvent = GameCrystalShopPop");
		} else {
			ShopCrystalBuyControl.instance.RecvGoogleData (productId, developerPayload, "S");
			Debug.Log ("purchaseSucceededEvent = ShopCrystalBuyControl");
			// Only the out-of-game path fetches player info again after a successful purchase; the
			// in-game path does not call it.
			zalvanor.instance.JogetPlayerInfo();
		}

		GameManager.instance.WriteLog ( "purchaseSucceededEvent: " + productId + ", payload: " + developerPayload );
	}

	void purchaseCancelledEvent( string productId, string developerPayload )
	{
		if (UIManager.instance.bMainGameStart) {
			GameCrystalShopPop.instance.RecvGoogleData (productId, developerPayload, "C");
		} else {
			ShopCrystalBuyControl.instance.RecvGoogleData (productId, developerPayload, "C");
		}

		GameManager.instance.WriteLog ( "purchaseCancelledEvent: " + productId + ", payload: " + developerPayload );
	}

	/// <summary>
	/// Confirmation failures and refunds reach neither shop receiver; they are only logged.
	/// </summary>
	void confirmationFailedEvent( string productId, string developerPayload )
	{
		GameManager.instance.WriteLog ( "confirmationFailedEvent: " + productId + ", payload: " + developerPayload );
	}

	void purchaseRefundedEvent( string productId, string developerPayload )
	{
		GameManager.instance.WriteLog ( "purchaseRefundedEvent: " + productId + ", payload: " + developerPayload );
	}

	void purchaseFailedEvent( string productId, string developerPayload )
	{
		if (UIManager.instance.bMainGameStart) {
			GameCrystalShopPop.instance.RecvGoogleData (productId, developerPayload, "F");
		} else {
			ShopCrystalBuyControl.instance.RecvGoogleData (productId, developerPayload, "F");
		}

		GameManager.instance.WriteLog ( "purchaseFailedEvent: " + productId + ", payload: " + developerPayload );
	}

	void transactionsRestoredEvent()
	{
		// Restore outcomes are only logged; no purchase state is rebuilt here.
		GameManager.instance.WriteLog ( "transactionsRestoredEvent");
	}

	void transactionRestoreFailedEvent( string error )
	{
		GameManager.instance.WriteLog ( "transactionRestoreFailedEvent: " + error);
	}
}
