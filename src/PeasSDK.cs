/*
 * Wraps a third Android SDK. Init, Login, Logout, Relogin and Pay call named methods on the
 * current Unity activity, and every reply comes back as one string to onWDJCallback. That method
 * splits the reply into kind and status, stores the login user id and token, and dispatches to one
 * handler per case. A login success sets islogin and tells NdCP, and a logout success clears
 * islogin; the other handlers only log.
 */
using UnityEngine;
using LitJson;
using System;
using System.Linq.Expressions;



public class PeasSDK : MonoBehaviour {

	/// <summary>
	/// Static, so these are shared by the object Instance creates and the component NdCP attaches.
	/// NdCP reads all three.
	/// </summary>
	public static bool islogin;
	public static string token = "";
	public static string UID = "";
	private static PeasSDK _instance;

	public static PeasSDK Instance {
		get {
			// Compared as a plain reference: the engine counts a component made with new as null.
			if ((object)_instance == null) {
				
				_instance=new PeasSDK();
			}
			return _instance;
		}
	}

	public void Init(string appid,string appkey)
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				jo.Call("init", appid,appkey);
			}
		}	
	}

	public void Login()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("Login");
			}
		}		
	}
	
		
	public void Logout()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("Logout");
			}
		}		
	}
	
	
	public void Relogin()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ReLogin");
			}
		}		
	}
	
	
	/// <summary>
	/// orderPrice is in whole units; the SDK receives it times 100, so 6 goes out as 600.
	/// Large values overflow int silently.
	/// </summary>
	public void Pay(string orderDesc, int orderPrice, string GameOrderMark)
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				
				jo.Call("Pay", orderDesc, orderPrice * 100, GameOrderMark);
			}
		}				
	}
	
	
	
	
	/// <summary>
	/// Expects KIND|STATUS, plus a JSON payload as a third field for LOGIN|SUCCESS. Unknown kinds
	/// or statuses are ignored. A reply without '|' throws when split[1] is read, and a payload
	/// containing '|' is cut at that character.
	/// </summary>
	public void onWDJCallback(string msg)
	{
		Debug.Log("onWDJCallback"+msg);
		string[] split = msg.Split('|');
		if (split[0] == "LOGIN")
		{
			if (split[1] == "SUCCESS")
			{
				JsonData loginData = JsonMapper.ToObject(split[2]);
				Debug.LogWarning("get wandoujia data>>>>>> "+split[2]);
				// uid may be a JSON number or string, since ToString handles both, but the cast
				// below requires token to be a JSON string. Both are stored before the success
				// handler runs, so LoginFinish subscribers already see the new AcccountId and
				// SessionID.
				UID = loginData["uid"].ToString();
				token = (string)loginData["token"];
				
			onUserLoginSuccess("SUCCESS");
				
			}else if (split[1] == "CANCEL")
			{
				onUserLoginCancel("CANCEL");
				
			}else if (split[1] == "FAIL"){
				
				onUserLoginFailed("FAIL");
			}
		}else if (split[0] == "LOGOUT")
		{
			if (split[1] == "SUCCESS")
			{
				onUserLogoutSuccess("SUCCESS");
				
			}
			else if (split[1] == "CANCEL")
			{
				onUserLogoutFailedCANCEL("CANCEL");
				
			}
			else if (split[1] == "FAIL")
			{
				onUserLogoutFailed("FAIL");
			}
		}else if (split[0] == "RELOGIN"){
			if (split[1] == "SUCCESS")
			{
				onUserRELOGINSuccess("SUCCESS");
				
			}
			else if (split[1] == "CANCEL")
			{
				onUserRELOGINCancel("CANCEL");
				
			}
			else if (split[1] == "FAIL")
			{
				onUserRELOGINFailed("FAIL");
			}
		}else if (split[0] == "PAY")
		{
			if (split[1] == "SUCCESS")
			{
				// Only logs; this path raises no BuyFinishEvent on NdCP.
				onPaySuccess("SUCCESS");
				
			}
			else if (split[1] == "CANCEL")
			{
				onPayCancel("CANCEL");
				
			}else if (split[1] == "FAIL")
			{
				onPayFailed("FAIL");
				
			}
		}
	}
	
	
	/// <summary>
	/// 各回调方法如下 Callback********************************
	/// </summary>
	public void onUserLoginCancel(string msg)
	{
		Debug.Log("onUserLoginCancel=="+msg);
	}
	
	public void onUserLoginSuccess(string msg)
	{
		Debug.Log("onUserLoginSuccess=="+msg);
		// islogin is set here and cleared by onUserLogoutSuccess.
		islogin = true;
		NdCP.Instance.LoginFinish(msg);

	}
	
	public void onUserLoginFailed(string msg)
	{
		Debug.Log("onUserLoginFailed=="+msg);
	}
	
	
	public void onUserLogoutFailedCANCEL(string msg)
	{
		Debug.Log("onUserLogoutFailedCANCEL=="+msg);
	}
	
	public void onUserLogoutSuccess(string msg)
	{
		Debug.Log("onUserLogoutSuccess=="+msg);
		// From here until the next login success, NdCP.IsLogined returns false.
		islogin = false;
	}
	
	public void onUserLogoutFailed(string msg)
	{
		Debug.Log("onUserLogoutFailed=="+msg);
	}
	
	
	public void onUserRELOGINCancel(string msg)
	{
		Debug.Log("onUserRELOGINCancel=="+msg);
	}
	
	public void onUserRELOGINSuccess(string msg)
	{
		// Only logs; islogin, UID and token keep their earlier values.
		Debug.Log("onUserRELOGINSuccess=="+msg);
	}
	
	public void onUserRELOGINFailed(string msg)
	{
		Debug.Log("onUserRELOGINFailed=="+msg);
	}
		
	public void onPayCancel(string msg)
	{
		Debug.Log("onPayCancel=="+msg);
	}
	
	public void onPaySuccess(string msg)
	{
		Debug.Log("onPaySuccess=="+msg);
	}
	
	public void onPayFailed(string msg)
	{
		Debug.Log("onPayFailed=="+msg);
	}
	
	
}
