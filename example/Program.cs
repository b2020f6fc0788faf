using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// Plays the host: calls the scripts as the game does, and answers as the Java side does, by
/// calling the bridges' one-string methods by name. No answer here says paid.
/// </summary>
public static class Program
{
	static void Main()
	{
		Subscribe();
		NdCP.Instance.Init("appId", "appKey");
		NdCP.Instance.Login();
		Send(PeasSDK.Instance, "onWDJCallback", "LOGIN|SUCCESS|{\"uid\":1001,\"token\":\"t1\"}");
		Console.WriteLine("IsLogined=" + NdCP.Instance.IsLogined() + " AcccountId=" + NdCP.Instance.AcccountId + " SessionID=" + NdCP.Instance.SessionID);
		NdCP.Instance.BuyAsyn("order-1", "p1", "gems", 6, 6, 1, "gems", "");
		Send(PeasSDK.Instance, "onWDJCallback", "PAY|FAIL");
		NdCP.Instance.CleanUp();

		Subscribe();
		MGJSdk.Instance.Initparameter();
		MGJSdk.Instance.userName();
		Send(MGJSdk.Instance, "userNameCallBack", "42|alice");
		MGJSdk.Instance.SendCpSid();
		MGJSdk.Instance.Pay("item", "6", "6");
		Send(MGJSdk.Instance, "PayCallBack", "fail");

		NaNaNaWan.Instance.Init();
		Send(NaNaNaWan.Instance, "InitRegister", "uid-7");
		NaNaNaWan.Instance.submitInfo("1", "server 1", "r1", "hero", "10");
		NaNaNaWan.Instance.pay("gems", 6, "info", "1");
	}

	static void Subscribe()
	{
		NdCP.Instance.LoginFinishEvent += message => Print("LoginFinishEvent", message);
		NdCP.Instance.BuyFinishEvent += message => Print("BuyFinishEvent", message);
	}

	static void Print(string name, Hashtable message)
	{
		foreach (DictionaryEntry entry in message)
			Console.WriteLine("game got " + name + ": " + entry.Key + "=" + entry.Value);
	}

	// Reaches a one-string method by name, private ones too, as Unity's messaging does.
	static void Send(object target, string method, string msg)
	{
		target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(string) }).Invoke(target, new object[] { msg });
	}
}
