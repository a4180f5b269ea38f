/*
 * Bridges a store purchase plugin and the game's crystal shop. Outgoing calls get the current
 * Android activity through UnityPlayer and invoke a named Java method on it. Incoming results
 * arrive as strings in ItemBuyComplete and ItemBuyError and become one-letter status codes. They
 * go to either the in-game popup or the shop control, chosen by UIManager.instance.bMainGameStart.
 */
using UnityEngine;

public class TstoreEventListener : MonoBehaviour {
	private static TstoreEventListener s_instance = null;

	public static TstoreEventListener instance
	{
		get
		{
			// The instance is found with FindObjectOfType and cached. When no such component
			// exists, the failure is logged and null is returned, so the search repeats on the
			// next access.
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(TstoreEventListener)) as TstoreEventListener;
				if (null == s_instance)
				{
					Debug.Log("Fail to get TstoreEventListener Manager Instance");
				}
			}
			return s_instance;
		}
	}

	void Start () {

	}

	public void ItemBuyComplete(string sResult)
	{
		// Only S and C are forwarded; any other result string is ignored.
		if (sResult == "S") {

			if (UIManager.instance.bMainGameStart) {
				GameCrystalShopPop.instance.RecvTstoreData ("S");
			} else {
				ShopCrystalBuyControl.instance.RecvTstoreData ("S");
			}

		} else if (sResult == "C") {

			if (UIManager.instance.bMainGameStart) {
				GameCrystalShopPop.instance.RecvTstoreData ("C");
			} else {
				ShopCrystalBuyControl.instance.RecvTstoreData ("C");
			}

		}
	}

	public void ItemBuyError(string sResult)
	{
		// The first comma-separated field is the error code: "2002,details" gives 2002, a failure,
		// which is sent on as F.
		string[] arrResult = sResult.Split(',');
		// Returns without notifying anyone when the input or its first field is empty, as with
		// ",x".
		if(sResult == string.Empty || arrResult[0] == string.Empty )return;

		switch(arrResult[0].ToString().Trim())
		{
		case "1999": // 사용자가 취소 했을때
			break;
		case "2000": // 서버 인증 실패 
		case "2001": // 앱 설치 및 업그레이드 실패
		case "2002": // 네트워크 연결 실패
		case "2003": // 서버 인증을 위한 데이터가 전송되지 않음
		case "2004": // 지원하지 않는 상품
		case "2005": // 현재 단말에서는 실행되지 않음 (단말 OSVersion )

			if (UIManager.instance.bMainGameStart) {
				GameCrystalShopPop.instance.RecvTstoreData ("F");
			} else {
				ShopCrystalBuyControl.instance.RecvTstoreData ("F");
			}
			break;


		// Codes 2008 and 2009 send X rather than F.
		case "2008":

			if (UIManager.instance.bMainGameStart) {
				GameCrystalShopPop.instance.RecvTstoreData ("X");
			} else {
				ShopCrystalBuyControl.instance.RecvTstoreData ("X");
			}

			//지원하지 않는 상품 
			break;
		case "2009":
			if (UIManager.instance.bMainGameStart) {
				GameCrystalShopPop.instance.RecvTstoreData ("X");
			} else {
				ShopCrystalBuyControl.instance.RecvTstoreData ("X");
			}

			//구매 인증 시간 초과
			break;
		// Unlisted codes only hide the standby page; 1999 does nothing at all.
		default :
			Page_StandBy.instance.Hide();
			break;
		}
	}

	public void InitIAP (string sAppID)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java method receives the app ID, an empty string, the literal text "null" and zero.
		jo.Call("initIAP", sAppID, string.Empty, "null", 0);
	}

	public void popPurchaseDlg(string item) // 구매창 
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("_popPurchaseDlg", item);
	}

	public void sendItemAuth(string item) // 상품 조회 
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("_sendItemAuth", item);
	}

	public void sendItemWholeAuth() // 구매한 모든 상품 조회 
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("_sendItemWholeAuth");
	}

	public void sendItemUse(string item) // 구매 완료 후 레코드 설정
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("_sendItemUse", item);
	}
}
