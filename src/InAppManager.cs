/*
 * Handles in-app purchases as a single instance that persists across scene loads. Purchase looks
 * up the item id in the store table, sends it to the SDK purchase call as JSON, and sets isBuying.
 * The server's verdict comes back as an Inapp_Purchase packet, which RecvInAppPurchase receives
 * through the handler registered in Start. That method reports the result in a message box. On
 * success it also logs the payment, clears the cached ids and refreshes the shop and user info.
 * SendInAppPurchase sends an order id to the server, and the reply returns through the same
 * handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppManager : MonoBehaviour {
	public static InAppManager Instance;
	private string strProductId = string.Empty;
	public string toUserId = string.Empty;

	private S2C_Inapp_Purchase _prInAppPurcase;
    long myTransactionId;
    string myReceipt;
    
    List<long> itemInfoList;

    public bool isBuying = false;

	public List<string> TestInAppList = new List<string> ();

	/// <summary>
	/// Only the first instance becomes Instance and is kept across scene loads; later instances
	/// never overwrite it.
	/// </summary>
	void Awake () {
		if (Instance == null) {
			Instance = this;
            DontDestroyOnLoad(this.gameObject);
		}
	}
		
	// Use this for initialization
	void Start () {
		// Registering here lets server replies to purchase packets reach RecvInAppPurchase; a
		// reply arriving before Start has no handler in this class.
		PacketManager.Instance.AddPacket (PacketType.Inapp_Purchase, new EventHandler (RecvInAppPurchase));
		TestInAppList.Add ("kor_GOD_cash1000_test");
		TestInAppList.Add ("kor_GOD_cash100_test");
		TestInAppList.Add ("kor_GOD_cash300_test");
		TestInAppList.Add ("kor_GOD_cash500_test");
	}

	public void InitLocalData()
	{
		toUserId = string.Empty;
		strProductId = string.Empty;
	}

	public void Purchase(int productId)
    {
        // Set before the SDK call and cleared only at the end of RecvInAppPurchase, so it stays
        // true until the server answers.
        isBuying = true;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Both branches read the same table row; the QA flag only picks the Stove_ID column
        // instead of Stove_ID_Live.
        if (ClientSocket.Instance._isStoveQa)
        {
            dict.Add("item_id", Table<StoreAOSTableData>.GetProperty(productId).Stove_ID);
        }
        else
        {
            dict.Add("item_id", Table<StoreAOSTableData>.GetProperty(productId).Stove_ID_Live);
        }

        // The dictionary has one key, so the payload is a JSON object of the form {"item_id":
        // ...}.
        string jsonString = StoveMiniJSON.Json.Serialize(dict);
        StoveSDK.invoke(StoveSDK.StoveAPI.PURCHASE, jsonString);
	}

	public string GetStoreId(int productId)
	{
		// The cached id is what SendFBEventLog reads, and InitLocalData clears it after a
		// successful purchase.
		strProductId = Table<StoreTableData>.GetProperty (productId).GoogleID;
		return strProductId;
	}

	public void InAppItemInfos()
	{

	}

	public void SetActiveProductData()
	{
	}

	public void SendInAppPurchase(string orderId)
	{
		// The order id is wrapped in a C2S packet, and the server's S2C reply is handled by
		// RecvInAppPurchase.
		CPacket tempPacket = new CPacket();
		C2S_Inapp_Purchase tempObj = new C2S_Inapp_Purchase ();
		tempObj.order_id = orderId;

		tempPacket.AddBsonPacket (tempObj,PacketType.Inapp_Purchase);
		ClientSocket.Instance.SendPacketWaitRequest (tempPacket);
	}

	void SendFBEventLog()
	{
		string temp1 = string.Empty;
		string temp2 = string.Empty;
		string temp3 = string.Empty;
		Dictionary<string, object> eventDescription = new Dictionary<string, object>();
		eventDescription["ProductID"] = strProductId;
		eventDescription["ProductName"] = temp2;
	}

	void SendPartyTrackEventLog()
	{
		string productName = ShopUI.Instance._activeProductData.Name;
		string currency;
		// The product's Won field is converted to a double and reported as the amount, with the
		// currency fixed to KRW.
		double amount = System.Convert.ToDouble(ShopUI.Instance._activeProductData.Won);

        currency = "KRW";

		// Send Payment
        Partytrack.sendPayment(productName, 1, currency, amount);
		
	}

	public void RecvInAppPurchase(CPacket packet)
	{
		if (packet != null) {
			_prInAppPurcase = packet.GetBsonPacket<S2C_Inapp_Purchase>();

			// The kHspError and kUnkownErr branches, and any unlisted result, append the numeric
			// result code to the message.
			switch ((InAppResult)_prInAppPurcase.result) {
                case InAppResult.kSuccess:
    				SendPartyTrackEventLog ();
    				InitLocalData ();
            		if(PlatformHelper.Instance != null)
                            PlatformHelper.Instance.SendHSPUserLevel("payment");
					
       				MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("ShopUI_Purchase_Done"));
                if (BigSizeEventPopupUI.Instance != null && BigSizeEventPopupUI.Instance._uiObj.activeSelf)
                {
                    BigSizeEventPopupUI.Instance.HideExit();
                }
				// The shop info is requested again only while the shop is visible in the
				// hierarchy.
				if (ShopUI.Instance.gameObject.activeInHierarchy)
					ShopUI.Instance.Send_Shop_Info ();
                if (UserInfo.Instance != null)
                {
                    UserInfo.Instance.SendUserInfo();
                }
					break;
				
				case InAppResult.kMonthLimitTime:
					MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("ShopUI_Purchase_Result_Month_Limit"));
					break;

				case InAppResult.kFail:
					MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("InAppPurchaseFail"));
					break;

				case InAppResult.kHacking:
					MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("ShopUIInAppResultkHacking"));
					break;

                case InAppResult.kHspError:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Inapp_Purchase_HSP_Error") + "\nErrCode : " + _prInAppPurcase.result);
                    break;

				case InAppResult.kUnkownErr:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("InAppPurchaseUnkownErr") + "\nErrCode : " + _prInAppPurcase.result);
					break;

				default:
					MessageBoxUI.Instance.PushMessageBox("ErrCode : " + _prInAppPurcase.result);
					break;
			}
		}
		// This runs even for a null packet or a failed result, so a later Purchase call is not
		// blocked.
		isBuying = false;
	}

	// string으로 넘어오는 price 가격 조작 후 계산
	public float ConvertStrToFloat(string strPrice)
	{
		// The first character is dropped and then only the first comma is removed; for example,
		// "$1,299.99" becomes "1,299.99", then "1299.99", and parses as 1299.99.
		if (!string.IsNullOrEmpty (strPrice)) {
			strPrice = strPrice.Remove (0, 1);	// '$'만 지얼림
			int point = strPrice.IndexOf (",");
			if (point > 0) {
				strPrice = strPrice.Remove (point, 1);
			}

			return float.Parse (strPrice);
		} else {
			return 0;
		}
	}

}
