using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the scripts do, then the rules they rest on. What reached the Java side is
/// read back from the console lines of the Unity stand-in.
/// </summary>
public class BridgeTests : IDisposable
{
	/// <summary>
	/// Holds every console line written during one test; Sent searches it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Kept from before the redirect so Dispose can restore it.
	/// </summary>
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Set by whichever event handler a test subscribes; it stays null when no event fired, which
	/// the cancel and fail tests rely on.
	/// </summary>
	Hashtable got;

	public BridgeTests()
	{
		// CleanUp makes the next NdCP.Instance a new object, so no event handlers subscribed by an
		// earlier test survive.
		NdCP.Instance.CleanUp();
		PeasSDK.islogin = false;
		MGJSdk.isLogin = false;
		NaNaNaWan.isLogin = false;
		MGJSdk._instance = null;
		// Redirected only after CleanUp, so the Logout() line that CleanUp writes does not show up
		// in this test's output.
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	// Reaches a one-string method by name, private ones too, as Unity's messaging does.
	static void Send(object target, string method, string msg)
	{
		target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(string) }).Invoke(target, new object[] { msg });
	}

	void Sent(string call)
	{
		// The trailing newline anchors the match to a line end: "SendCpSid(7)" would not match a
		// line reading "SendCpSid(70)".
		Assert.Contains(call + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void InstanceIsOneKeptObjectUntilCleanUp()
	{
		NdCP first = NdCP.Instance;
		Assert.Equal("NDCP", first.gameObject.name);
		Assert.Same(first, NdCP.Instance);
		first.CleanUp();
		Sent("Logout()");
		Assert.NotSame(first, NdCP.Instance);
	}

	[Fact]
	public void InitCallsJavaInit()
	{
		NdCP.Instance.Init("app", "key");
		Sent("init(app, key)");
	}

	[Fact]
	public void LoginStoresUidAndTokenAndRaisesLoginFinish()
	{
		NdCP.Instance.LoginFinishEvent += message => got = message;
		NdCP.Instance.Login();
		Sent("Login()");
		Send(PeasSDK.Instance, "onWDJCallback", "LOGIN|SUCCESS|{\"uid\":1001,\"token\":\"t1\"}");
		Assert.Equal("1", got["result"]);
		Assert.True(NdCP.Instance.IsLogined());
		Assert.Equal("1001", NdCP.Instance.AcccountId);
		Assert.Equal("t1", NdCP.Instance.SessionID);
	}

	[Fact]
	public void BuyAsynPaysInHundredths()
	{
		NdCP.Instance.BuyAsyn("order-1", "p1", "gems", 6, 6, 1, "gems", "");
		// The amount 6 reaches Java as 600, and the product name sent is a fixed one rather than
		// the "gems" passed in.
		Sent("Pay(元宝, 600, order-1)");
	}

	[Fact]
	public void LogoutClearsLoginAndReloginCallsJava()
	{
		Send(PeasSDK.Instance, "onWDJCallback", "LOGIN|SUCCESS|{\"uid\":1001,\"token\":\"t1\"}");
		PeasSDK.Instance.Logout();
		Send(PeasSDK.Instance, "onWDJCallback", "LOGOUT|SUCCESS");
		Assert.False(NdCP.Instance.IsLogined());
		PeasSDK.Instance.Relogin();
		Sent("Logout()");
		Sent("ReLogin()");
	}

	[Fact]
	public void ResultsFromJavaRaiseEventsWithParsedMessage()
	{
		NdCP ndcp = NdCP.Instance;
		// These first calls run with no subscribers, so raising an event with no handlers must not
		// throw.
		ndcp.InitFinish("a=1");
		Send(ndcp, "LoadHost", "a=1");
		int logouts = 0;
		ndcp.InitFinishEvent += message => got = message;
		ndcp.InitFinish("a=1");
		Assert.Equal("1", got["a"]);
		ndcp.BuyFinishEvent += message => got = message;
		ndcp.BuyFinish("b=2");
		Assert.Equal("2", got["b"]);
		ndcp.LoadHostFinishEvent += message => got = message;
		Send(ndcp, "LoadHost", "c=3");
		Assert.Equal("3", got["c"]);
		ndcp.LogoutCallback += () => logouts++;
		ndcp.LogoutFinish("x");
		Assert.Equal(1, logouts);
	}

	[Fact]
	public void StringToHashtableParsesPairsAndNesting()
	{
		// Traced: a=1 is overwritten by the later a=3. "c=d=e" becomes a nested table under c
		// holding d=e. "skip" has no '=' and is dropped, which leaves three keys.
		Hashtable data = NdCP.StringToHashtable("a=1&b=2&c=d=e&skip&a=3");
		Assert.Equal("3", data["a"]);
		Assert.Equal("2", data["b"]);
		Assert.Equal("e", ((Hashtable)data["c"])["d"]);
		Assert.Equal(3, data.Count);
	}

	[Fact]
	public void ApplicationQuitQuits()
	{
		NdCP.Instance.ApplicationQuit();
		Sent("Quit()");
	}

	[Fact]
	public void MGJStartReportsLoginOrInitFinish()
	{
		MGJSdk.Instance.Initparameter();
		// Initparameter takes no arguments, so the values in this Java call come from the bridge
		// itself.
		Sent("Initparameter(YOUR_APP_ID, YOUR_APP_KEY)");
		NdCP.Instance.LoginFinishEvent += message => got = message;
		// A successful init is reported to the game as a finished login with result 1. A failed
		// one goes out as a finished init carrying the parsed message, so code=7 yields "7".
		MGJSdk.Instance.InitCallBackSuccess("ok");
		Assert.Equal("1", got["result"]);
		NdCP.Instance.InitFinishEvent += message => got = message;
		MGJSdk.Instance.InitCallBackFailed("code=7");
		Assert.Equal("7", got["code"]);
	}

	[Fact]
	public void MGJLoginAndLogoutSetAndClearLogin()
	{
		NdCP.Instance.LoginFinishEvent += message => got = message;
		MGJSdk.Instance.Login();
		Sent("Login()");
		MGJSdk.Instance.onUserLoginSuccess("ok");
		Assert.True(MGJSdk.isLogin);
		Assert.Equal("1", got["result"]);
		MGJSdk.Instance.Logout();
		Sent("Logout()");
		MGJSdk.Instance.onUserLogoutSuccess("ok");
		Assert.False(MGJSdk.isLogin);
	}

	[Fact]
	public void MGJUserNameStoresMidAndName()
	{
		MGJSdk.Instance.userName();
		Sent("userName()");
		Send(MGJSdk.Instance, "userNameCallBack", "42|alice");
		Assert.Equal("42", MGJSdk.mid);
		Assert.Equal("alice", MGJSdk.username);
	}

	[Fact]
	public void MGJSendCpSidSendsCurrentSid()
	{
		MGJSdk.Instance.SendCpSid();
		// With no sid assigned, 101 is sent; after the assignment the new value is sent.
		Sent("SendCpSid(101)");
		MGJSdk.Instance.sid = "7";
		MGJSdk.Instance.SendCpSid();
		Sent("SendCpSid(7)");
	}

	[Fact]
	public void MGJPaySuccessRaisesBuyFinish()
	{
		Send(MGJSdk.Instance, "userNameCallBack", "42|alice");
		MGJSdk.Instance.Pay("item", "6", "5");
		// The name stored by userNameCallBack ("alice") goes into the pay call.
		Sent("Pay(101, item, alice, 6, 5)");
		NdCP.Instance.BuyFinishEvent += message => got = message;
		Send(MGJSdk.Instance, "PayCallBack", "success");
		Assert.NotNull(got);
	}

	[Fact]
	public void NaNaNaWanStartLoadsChooseServerAndLogsIn()
	{
		NdCP.Instance.LoginFinishEvent += message => got = message;
		NaNaNaWan.Instance.Init();
		Sent("Init()");
		// A single callback both records the uid as logged in and loads the ChooseServer level.
		NaNaNaWan.Instance.InitRegister("u1");
		Sent("LoadLevel(ChooseServer)");
		Assert.Equal("u1", NaNaNaWan.UID);
		Assert.True(NaNaNaWan.isLogin);
		Assert.Equal("1", got["result"]);
	}

	[Fact]
	public void NaNaNaWanLoginAndSwitchAccount()
	{
		NdCP.Instance.LoginFinishEvent += message => got = message;
		NaNaNaWan.Instance.login();
		Sent("login()");
		NaNaNaWan.Instance.LoginRegister("u2");
		Assert.Equal("u2", NaNaNaWan.UID);
		Assert.True(NaNaNaWan.isLogin);
		Assert.Equal("1", got["result"]);
		NaNaNaWan.Instance.logout();
		Sent("logout()");
	}

	[Fact]
	public void NaNaNaWanSubmitInfoSendsAllFive()
	{
		NaNaNaWan.Instance.submitInfo("1", "s1", "r1", "hero", "10");
		Sent("submitInfo(1, s1, r1, hero, 10)");
	}

	[Fact]
	public void NaNaNaWanPaySendsMoneyAsInt()
	{
		NaNaNaWan.Instance.pay("gems", 6, "info", "1");
		Sent("pay(gems, 6, info, 1)");
	}

	[Fact]
	public void LoginCancelAndFailRaiseNothingAndLeaveLoginState()
	{
		// Setting UID beforehand shows that cancel and fail leave it unchanged.
		PeasSDK.UID = "old";
		NdCP.Instance.LoginFinishEvent += message => got = message;
		Send(PeasSDK.Instance, "onWDJCallback", "LOGIN|CANCEL");
		Send(PeasSDK.Instance, "onWDJCallback", "LOGIN|FAIL");
		Assert.Null(got);
		Assert.False(PeasSDK.islogin);
		Assert.Equal("old", PeasSDK.UID);
		Sent("onUserLoginCancel==CANCEL");
		Sent("onUserLoginFailed==FAIL");
	}

	[Fact]
	public void PayBackAndFailRaiseNothing()
	{
		NdCP.Instance.BuyFinishEvent += message => got = message;
		// "back" and "fail" are only logged and raise no BuyFinishEvent.
		Send(MGJSdk.Instance, "PayCallBack", "back");
		Send(MGJSdk.Instance, "PayCallBack", "fail");
		Assert.Null(got);
		Sent("onPayCancel==back");
		Sent("onPayFailed==fail");
	}
}
