/*
 * Bridges to a second Android SDK using the same pattern: request methods call named methods on
 * the current Unity activity, and callback methods take the replies. InitRegister and
 * LoginRegister both treat their message as the user id, store it in UID, set isLogin and report a
 * finished login to NdCP. SwitchAccount only logs.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

public class NaNaNaWan : MonoBehaviour {

	/// <summary>
	/// Static and shared by every instance; in this class it is set by InitRegister and
	/// LoginRegister and never cleared.
	/// </summary>
	public static bool isLogin ;
	public static string UID;
	private static NaNaNaWan _instance;

	public static NaNaNaWan Instance {
		get {
			// Compared as a plain reference: the engine counts a component made with new as null.
			if ((object)_instance == null) {
				
				_instance=new NaNaNaWan();
			}
			return _instance;
		}
	}

	/// <summary>
	/// 初始化方法
	/// </summary>
	public void Init()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("Init");
			}
		}
	}
	
	/// <summary>
	/// 登陆方法回调LoginRegister
	/// </summary>
	public void login()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("login");
			}
		}		
	}
	
	/// <summary>
	/// 切换账号 回调SwitchAccount
	/// </summary>
	public void logout()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("logout");
			}
		}		
	}
	
		
	/// <summary>
	/// 上报服务器信息
	/// </summary>
	public void submitInfo(string serverId,string ServerName,string roleId,string roleName,string roleLevel)
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{

				jo.Call("submitInfo", serverId,ServerName,roleId,roleName,roleLevel);
			}
		}				
	}
	
	/// <summary>
	/// 支付方法
	/// </summary>
	public void pay (string productName,int money,string objectinfo,string sid)
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// money is passed through as given, with no scaling to smaller units.
				jo.Call("pay",productName,money,objectinfo,sid);
			}
		}				
	}
	
	
	
	
	/// <summary>
	/// 各回调方法如下 Callback********************************
	/// </summary>
	public void InitRegister(String msg)
	{
		Debug.Log("777777777初始化成功777777777"+msg);
		// Switching to the ChooseServer scene does not lose the NdCP object notified below,
		// because NdCP.CreateNew marks it DontDestroyOnLoad.
		Application.LoadLevel("ChooseServer");
		UID = msg;
		isLogin = true ;
		NdCP.Instance.LoginFinish("result=1");
	}
	
	public void LoginRegister(String msg)
	{
		Debug.Log("77777777登陆成功77777777777");
		UID = msg;
		isLogin = true;
		NdCP.Instance.LoginFinish("result=1");
	}
	
	public void SwitchAccount(String msg)
	{
		// Only logs; isLogin and UID keep the previous account's values.
		Debug.Log("77777777切换账号成功77777777777");
	}

	
	
	
}
