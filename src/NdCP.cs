/*
 * Gives the game one front over the PeasSDK wrapper. The public methods route through private
 * U3dNd* functions to PeasSDK. Results come back the other way: the SDK wrappers call InitFinish,
 * LoginFinish or BuyFinish, which turn the message into a Hashtable and raise the matching event.
 * Instance builds one persistent GameObject holding both NdCP and PeasSDK on first access. CleanUp
 * destroys that object, so the next access builds a new one.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;
using System;

public class NdCP : MonoBehaviour{

	public delegate void Callback();

	private static NdCP _instance = null;
	
	public delegate void NotificationEvent(Hashtable message);
	
	public event NotificationEvent InitFinishEvent;
	public event NotificationEvent LoginFinishEvent;
	public event NotificationEvent BuyFinishEvent;
	public event NotificationEvent LoadHostFinishEvent;
	
	public event Callback LogoutCallback = null;


	private static void U3dNdInit(string appId, string appKey)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdInit------------->");
		PeasSDK.Instance.Init(appId, appKey);
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP end ------------->");
	}

	private static void U3dNdPause()
	{
	}

	/// <summary>
	/// Returns 1 as soon as the request is sent. The login outcome arrives later through
	/// PeasSDK.onWDJCallback and ends in LoginFinish.
	/// </summary>
	private static int U3dNdLogin(int nFlag)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>begin NDCP U3dNdLogin call AnySDKUser.login------------->");
		PeasSDK.Instance.Login();
		return 1;
	}
	
	private static int U3dNdSetDebugMode(int nFlag)
	{
		return 0;
	}
	
	private static int U3dNdSearchPayResult(string cooOrderSerial)
	{
		return 0;
	}
	
	private static int U3dNdUniPay(string cooOrderSerial, string productId, string productName, double productPrice, double productOriginalPrice, 
	                                      int productCount, string payDescription)
	{
		return 0;
	}
	
	private static int U3dNdUniPayAsyn(string cooOrderSerial, string productId, string productName, double productPrice, double productOriginalPrice, 
	                                          int productCount, string payDescription, string mTouChuan)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>begin U3dNdUniPayAsyn nProduct ID ------------->" + productId);
		// productPrice must be a whole number: 6.0 prints as 6 and parses, but 6.5 prints with a
		// decimal separator and int.Parse throws a FormatException. PeasSDK.Pay then scales 6 to
		// 600.
		PeasSDK.Instance.Pay("元宝", int.Parse(productPrice.ToString()), cooOrderSerial);
		return 1;
	}

	private static int U3dNdUniPayForCoin(string cooOrderSerial, int needPayCoins, string payDescription)
	{
		return 0;
	}

	private static int U3dNdSetScreenOrientation(int orientation)
	{
		return 0;
	}

	private static int U3dNdLogout(int nFlag)
	{
		PeasSDK.Instance.Logout();
		return 0;
	}
	
	private static bool U3dNdIsLogined()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdIsLogined------------->");
		// Reads PeasSDK.islogin, which a PeasSDK login success sets and a logout success clears.
		return PeasSDK.islogin;
	}

	private static void U3dNdSubmitdata(string dataType, string dataStr)
	{
	}

	public static void ExitGame()
	{
	}

	public void ApplicationQuit()
	{
		Application.Quit();
	}
	
	private static bool U3dNdEnterPlatform(int nFlag)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdEnterPlatform------------->");
		return true;
	}
	
	private static bool U3dNdUserFeedBack()
	{
		return true;
	}
	
	private static bool U3dNdEnterRecharge(int nFlag,string content)
	{
		// Sends a fixed one-unit order, which PeasSDK.Pay passes on as 100, and returns false
		// whatever the outcome.
		PeasSDK.Instance.Pay("orderDesc", 1, "GameOrderMark");
		return false;
	}

	private static string U3dNdGetUin()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdGetUin------------->");
		// Stays empty until a PeasSDK login success has parsed uid from its JSON reply.
		return PeasSDK.UID;
	}

    private static string   U3dNdGetSession()
	{
		return PeasSDK.token;
	}



	public void SubmitData(string dataType, string dataStr)
	{
		U3dNdSubmitdata(dataType, dataStr);
	}



	public static NdCP Instance
	{
		get
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP Instance------------->");
			// Every access logs and goes through CreateNew, which returns the stored object once
			// one exists.
			return CreateNew();
		}
	}
	
	private static NdCP CreateNew()
	{
		if(_instance != null)
		{
			return _instance;
		}
		else
		{
				GameObject obj = new GameObject();
				// The object survives scene loads, so handlers subscribed to its events stay
				// attached across scenes.
				DontDestroyOnLoad(obj);
				obj.name = "NDCP";
				_instance = obj.AddComponent<NdCP>();
				// A PeasSDK component is attached to this object, but PeasSDK.Instance builds its
				// own object with new, so the two are separate. PeasSDK keeps its state in static
				// fields, which both share.
				obj.AddComponent<PeasSDK>();
				return _instance;
		}
	}
	
	public void CleanUp()
	{
		U3dNdLogout(0);
		Destroy(_instance.gameObject);
		// Cleared so the next Instance call builds a fresh object instead of returning the
		// destroyed one.
		_instance = null;
		Debug.LogWarning("NDCP CleanUp------------->");
	}
	
	/// <summary>
	/// Splits on '&amp;', then on '='. a=1&amp;b=2 maps a to 1 and b to 2. a=x=1 maps a to a nested
	/// table built from the text after the first '=', which is x=1, so x maps to 1. A pair with no
	/// '=' is dropped, a repeated key keeps the last value, and an empty message gives an empty
	/// table.
	/// </summary>
	public static Hashtable StringToHashtable(string message)
	{
		Hashtable data = new Hashtable();
		string[] kVs = message.Split('&');
		foreach (var kV in kVs)
		{
			string[] arr = kV.Split('=');
			if (arr.Length == 2)
			{
				data[arr[0]] = arr[1];
			}
			else if (arr.Length > 2)
			{
				data[arr[0]] = StringToHashtable(kV.Substring(arr[0].Length + 1));
			}
		}
		return data;
	}
	
	public void Init(string appId, string appKey)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> NDCP Init ------------->");
			U3dNdInit( appId,  appKey);	
	}

	public void InitFinish(string message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> finsish init sdk call back  wait for LoginLogicForAnySDK  InitSDKFinish------------->");
		// Invoking an event with no subscribers would throw, so with no handler the result is
		// dropped here.
		if(InitFinishEvent == null) return;
		InitFinishEvent(StringToHashtable(message));
		
	}
	
	public void LoadHost()
	{
	}
	
	private void LoadHost(string message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> LoadHostFinish sdk call back ------------->");
		if(LoadHostFinishEvent != null)
			LoadHostFinishEvent(StringToHashtable(message));
	}
	
	public void Login()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>NSCP  Login  call U3dNdLogin------------->");
		U3dNdLogin(0);
		
	}

	public void Pause(){
		U3dNdPause();
	
	}


	public void LoginFinish(string message)
	{
		Debug.LogWarning(">>>>>>>>>> end  user login success  call back LoginLogicForAnySDK  OtherLoginEvent -------->"+message);
		if(LoginFinishEvent == null){
			Debug.LogWarning("LoginFinishEvent is null");
			return;
		}
		// The incoming message is only logged; subscribers always receive a table holding result =
		// 1.
		LoginFinishEvent(StringToHashtable("result=1"));
		
	}

	public void LogoutFinish(string message)
	{
		if(LogoutCallback == null){
			return;
		}
		LogoutCallback();
	}
	
	
	public bool  IsLogined()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> IsLogined ------------->");
		return U3dNdIsLogined();
	}
	public string AcccountId
	{
		get { 
			return U3dNdGetUin().ToString();
			
		}
	}
	public string SessionID
	{
		get {
			return U3dNdGetSession().ToString();
			
		}
	}



	
	public void BuyAsyn(string cooOrderSerial, string productId, string productName, float productPrice, double productOriginalPrice, int productCount, string payDescription,string mTouChuan)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>NSCP  BuyAsyn ------------->" +"cooOrderSerial:"+cooOrderSerial );
		U3dNdUniPayAsyn(cooOrderSerial, productId, productName, productPrice, productOriginalPrice, productCount, payDescription, mTouChuan);
	}
	
	public void BuyFinish(string message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>NSCP  BuyFinish ------------->" +"message:"+message);
		if(BuyFinishEvent == null) return;
		BuyFinishEvent(StringToHashtable(message));
	}

	public void SetDebugMode()
	{
	}
	
	public void openAccount()
	{
	}

	public void U3dNdSetScreenOrientation()
	{
		if (Screen.orientation == ScreenOrientation.Landscape) 
		{
			U3dNdSetScreenOrientation(3);
		}
		else
		{
			U3dNdSetScreenOrientation(1);
		}
	}
}
