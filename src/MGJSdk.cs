/*
 * Bridges the game to an Android SDK. Each request method finds the current Unity activity and
 * calls a Java method on it by name. The callback methods below receive result strings. Login and
 * logout results are kept in the static isLogin. userNameCallBack stores mid and username, which
 * Pay then sends, so that reply must arrive before Pay. Init, login and pay successes are passed
 * on to NdCP.Instance, whose events carry them to the rest of the game.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

public class MGJSdk : MonoBehaviour {


	/// <summary>
	/// Set true by onUserLoginSuccess and false by onUserLogoutSuccess. It is static, so every
	/// MGJSdk object sees the same value.
	/// </summary>
	public static bool isLogin;
	public static MGJSdk _instance;
	/// <summary>
	/// This is an instance field, so each object has its own copy. SendCpSid and Pay send it as
	/// their first argument, "101" unless changed.
	/// </summary>
	public string sid="101";

	/// <summary>
	/// mid and username start empty and are filled only by userNameCallBack. Until that reply
	/// arrives, Pay sends an empty username.
	/// </summary>
	public static string mid = string.Empty;
	public static string username = string.Empty;





	public static MGJSdk Instance {
		get {
			// Compared as a plain reference: the engine counts a component made with new as null.
			if ((object)_instance == null) {
				
				_instance=new MGJSdk();
			}
			return _instance;
		}
	}

	/// <summary>
	/// 初始化方法
	/// </summary>
	public void Initparameter()
	{
		// Each request method has the same shape: get the UnityPlayer class, read its static
		// currentActivity, then call a method on it by name. The using blocks release both Java
		// references when the call returns.
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("Initparameter", "YOUR_APP_ID","YOUR_APP_KEY");
			}
		}
	}
	
	/// <summary>
	/// 登陆方法
	/// </summary>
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
	
	/// <summary>
	/// 注销方法
	/// </summary>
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
	
	/// <summary>
	/// 获取用户信息，回调userNameCallBack
	/// </summary>
	public void userName()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("userName");
			}
		}				
	}
	
	/// <summary>
	/// 上报服务器信息
	/// </summary>
	public void SendCpSid()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				jo.Call("SendCpSid", sid);
			}
		}				
	}
	
	/// <summary>
	/// 支付方法，回调PayCallBack
	/// </summary>
	public void Pay (string eif,string fixedMoney, string payMoney)
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				
				jo.Call("Pay", sid, eif, username, fixedMoney, payMoney);
			}
		}				
	}
	
	
	
	
	/// <summary>
	/// 各回调方法如下 Callback********************************
	/// </summary>
	public void InitCallBackSuccess(string msg)
	{
		Debug.Log("Init Success");
		Debug.LogWarning("MOGGO get MESg >>>"+msg);	 
		// An init success is reported to NdCP as a finished login, so it reaches LoginFinishEvent
		// subscribers. Only a failure goes to InitFinish, with the raw message.
		NdCP.Instance.LoginFinish("result=1");
	}
	
	public void InitCallBackFailed(string msg)
	{
		Debug.Log("Init Failed");
		NdCP.Instance.InitFinish(msg);
	}
	
	public void onUserLoginSuccess(string msg)
	{
		Debug.Log("onUserLoginSuccess=="+msg);
		isLogin = true ;
		NdCP.Instance.LoginFinish("result=1");
	}
	
	public void onUserLoginFailed(string msg)
	{
		Debug.Log("onUserLoginFailed=="+msg);
	}
	
	public void onUserLoginMogooError(string msg)
	{
		Debug.Log("onUserLoginMogooError=="+msg);
	}
	
	public void onUserLogoutSuccess(string msg)
	{
		Debug.Log("onUserLogoutSuccess=="+msg);
		isLogin = false;
	}
	
	public void onUserLogoutFailed(string msg)
	{
		Debug.Log("onUserLogoutFailed=="+msg);
	}
	
	public void onUserLogoutMogooError(string msg)
	{
		Debug.Log("onUserLogoutMogooError=="+msg);
	}
	
	private void PayCallBack(string msg)
	{
		// Only the exact strings success, back and fail are acted on, and any other reply is
		// ignored. success is the only one forwarded to NdCP, and BuyFinish parses it to an empty
		// Hashtable because it holds no '='.
		switch(msg)
		{  
		  case "success":
			  onPaySuccess(msg);
				  break;
		  case "back":
			  onPayCancel(msg);
				  break;
		  case "fail":
			  onPayFailed(msg);
				  break;
		  default:
				  break;
		  			  			  			  
		}
	}
	
	private void payonMogooError(string msg)
	{
		Debug.Log("payonMogooError=="+msg);
	}
	
	private void payonError(string msg)
	{
		Debug.Log("payonError=="+msg);
	}
	
	public void onPayCancel(string msg)
	{
		Debug.Log("onPayCancel=="+msg);
	}
	
	public void onPaySuccess(string msg)
	{
		NdCP.Instance.BuyFinish(msg);
		Debug.Log("onPaySuccess=="+msg);
	}
	
	public void onPayFailed(string msg)
	{
		Debug.Log("onPayFailed=="+msg);
	}
	
	private void userNameCallBack(string msg)
	{
		// Expects mid|username, so 7|u1 gives mid 7 and username u1. Fields after the second are
		// ignored. A reply with no '|' throws when split[1] is read, after mid is already set.
		string[] split = msg.Split('|');
		mid = split[0];
		username = split[1];
		Debug.Log("userNameCallBack===mid="+split[0]+"==username="+split[1]);
	}

	
	
	
}
