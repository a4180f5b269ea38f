/*
 * Draws a debug panel of immediate-mode buttons that drive the billing plugin. The left column
 * holds setup, test purchases and restore; the right column holds a real purchase, verbose logging
 * and quit. OnGUI rebuilds the whole layout every frame, and quitting stops the billing service.
 */
using UnityEngine;

public class IABUIManager : MonoBehaviour
{
	void OnGUI()
	{
		// cache some sizes

		float buttonHeight = 5;
		float x = 5;
		
		// Sizes double on larger screens: with either side at 800 or more, buttons are 320 wide
		// and 80 tall, otherwise 160 by 40. Here y holds the width, buttonWidth holds the height
		// and buttonHeight holds the running top edge.
		var y = Screen.width >= 800 || Screen.height >= 800 ? 320 : 160;
		var buttonWidth = Screen.width >= 800 || Screen.height >= 800 ? 80 : 40;
		var buttonDistance = (buttonWidth + 10);
		
		float tabButtonWidth = y;
		float tabButtonHeight = buttonWidth;
		float tabButtonXMargin = 5; // left side


		// one time setup
		if( GUI.Button( new Rect( x, buttonHeight, y, buttonWidth ), "Initialize IAB" ) )
		{
			var publicKey = "your public key from the Android developer portal here";
			IABAndroid.init( publicKey );
		}


		// Each += moves the top edge down by the height plus 10 before drawing, so on a large
		// screen the left column sits at 5, 95, 185, 275 and 365.
		if( GUI.Button( new Rect( x, buttonHeight += buttonDistance, y, buttonWidth ), "Test Purchase" ) )
		{
			IABAndroid.purchaseProduct( "android.test.purchased", "my magical payload of extra data" );
		}


		if( GUI.Button( new Rect( x, buttonHeight += buttonDistance, y, buttonWidth ), "Test Refund" ) )
		{
			IABAndroid.purchaseProduct( "android.test.refunded" );
		}


		if( GUI.Button( new Rect( x, buttonHeight += buttonDistance, y, buttonWidth ), "Test Unavailable Item" ) )
		{
			IABAndroid.purchaseProduct( "android.test.item_unavailable" );
		}


		if( GUI.Button( new Rect( x, buttonHeight += buttonDistance, y, buttonWidth ), "Restore Transactions" ) )
		{
			IABAndroid.restoreTransactions();
		}

		
		// Buy Real Product
		x = Screen.width - tabButtonWidth - tabButtonXMargin;
		// With the x set just above, this starts a second column at the right edge less a 5-pixel
		// margin, back at the top.
		buttonHeight = 5;

		if( GUI.Button( new Rect( x, buttonHeight, tabButtonWidth, tabButtonHeight ), "Purchase Real Product" ) )
		{
			IABAndroid.purchaseProduct( "com.prime31.testproduct" );
		}

		if( GUI.Button( new Rect( x, buttonHeight += buttonDistance, tabButtonWidth, tabButtonHeight ), "Enable High Details Logs" ) )
		{
			IABAndroid.enableLogging( true );
			Debug.LogWarning( "YOU HAVE ENABLED HIGH DETAIL LOGS. DO NOT DISTRIBUTE THE GENERATED APK PUBLICLY. IT WILL DUMP SENSITIVE INFORMATION TO THE CONSOLE!" );
		}

		if( GUI.Button( new Rect( x, buttonHeight += buttonDistance, tabButtonWidth, tabButtonHeight ), "Quit and Crash App (for testing)" ) )
		{
			Application.Quit();
		}
	}
	
	
	// Don't forget to unbind the service or you will leak your ServiceConnection!
	void OnApplicationQuit()
	{
		IABAndroid.stopBillingService();
	}
}
