/*
 * Defines the JSON shape of a payment SDK's result, and a component that drives the SDK's Android
 * Java class. Start must run before StartPay, because it creates the Java class handle. SetData
 * supplies the auth code and the receiver object name that StartPay passes to the SDK.
 * PayCompleted and PayCancel take the SDK's result strings. On completion, a trade-query protocol
 * carrying the same auth code goes to the server and a loading window opens.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;

/// <summary>
/// Json.NET fills these properties by name from the result string. Properties absent from the JSON
/// stay null.
/// </summary>
public class SDKResult
{
	public SDKResult(){}
	public string ReturnCode{ get; set; }
	public string ReturnMsg{ get; set; }
	public string PayResult{ get; set; }
	public string FacTradeSeq{ get; set; }

	// extra parameter
	public string PaymentType{ get; set; }
	public string Amount{ get; set; }
	public string Currency{ get; set; }
	public string MyCardTradeNo{ get; set; }

	// extra parameter, maybe NULL
	public string MyCardType { get; set; }
	public string PromoCode{ get; set; }
	public string SerialId { get; set; }
}

public class IabManagerMyCard : MonoBehaviour {
	AndroidJavaClass MyCardSDK;
	
	string FacServiceId;
	string SandBoxMode;
	
	string AuthCode;
	
	string GameObject;
	string payresult;

	public SDKResult sdkOBJ;
	
	void Start () {
		FacServiceId = "YOUR_FAC_SERVICE_ID";
		// The sandbox flag is passed to the SDK as the text "true" or "false", not as a bool.
		SandBoxMode = GameMainObj.g_IsTestMyCard ? "true" : "false";
		MyCardSDK = new AndroidJavaClass ("tw.com.mycard.paymentsdk.unity.MyCardSDK");
	}
	
	public void StartPay()
	{
		MyCardSDK.CallStatic ("SetIsTestServer", SandBoxMode);
		// GameObject here is the string field set by SetData, not the Unity type. It names the
		// object that receives the SDK's replies.
		MyCardSDK.CallStatic ("StartPayment", GameObject, AuthCode);
	}
	
	public void SetData(string auth,string obj)
	{
		AuthCode = auth;
		GameObject = obj;
	}
	
	void PayCompleted(string str){
		payresult = str;

		// Json.NET throws on malformed text. The query below is sent whenever an object comes
		// back; its result fields are not inspected here.
		sdkOBJ = JsonConvert.DeserializeObject<SDKResult> (payresult);

		if (sdkOBJ != null)
        {
            C2B_MyCardTradeQuery aProtocol = new C2B_MyCardTradeQuery();
            aProtocol.AuthCode = AuthCode;

            // Only a SUCCESS check sends the query and shows the loading window. Any other result
            // is reported through SendNote instead.
            var aResult = CheckActionTask.Check(GData.g_PlayerData, aProtocol);
            if (aResult == DEFINE.RESULT.SUCCESS)
            {
                TalvoviaTool.Send(aProtocol);
                LoadingWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/LoadingWnd/LoadingWnd");
                LoadingWnd.g_Self.ObjShow(true);
            }
            else
                TalvoviaTool.SendNote(aResult);
        }
	}
	
	void PayCancel(string result)
	{
		// The SDK's string is ignored. A fixed marker is recorded, and a tip built from string
		// entry 418 is shown.
		payresult = "PayCancel";
		
		TipWnd.Create(GameDataReader._STRINGDATA_.GetString(418),null);
	}
}
