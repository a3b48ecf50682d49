// Stand-in for the UC game SDK (Java class com.mmt.tksj.uc.MainActivity), which the game reaches
// through AndroidJavaObject in src/UCGameSDKBinding.cs. Sign-in and billing are not
// rebuilt: sign-in answers LoginSucceeded with a session id that the server stand-in's
// platform/uc/login_check/ accepts, kept in the device's saved settings as the SDK keeps its
// signed-in user, so a device signs in to the same account each time; a payment stays unpaid unless a test's own call completes it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UCGameSDKStandIn
{
	public const string JavaClass = "com.mmt.tksj.uc.MainActivity";

	public static string callbackObject;
	public static bool floatButtonVisible;
	public static readonly List<object[]> payRequests = new List<object[]>();

	public static void Register()
	{
		callbackObject = null;
		floatButtonVisible = false;
		payRequests.Clear();
		Engine.RegisterJava(JavaClass, Call);
	}

	const string SessionKey = "UCGameSDK.session";

	// The device's session id, "uc-" and 32 hex digits: the saved one, else a new one, saved.
	static string SessionId()
	{
		string sid = PlayerPrefs.GetString(SessionKey);
		if (sid.Length > 0) return sid;
		sid = "uc-" + Guid.NewGuid().ToString("N");
		PlayerPrefs.SetString(SessionKey, sid);
		PlayerPrefs.Save();
		return sid;
	}

	static object Call(string method, object[] args)
	{
		switch (method)
		{
		case "Init":
			break;
		case "SetCallBack":
			callbackObject = (string)args[0];
			break;
		case "Login":
			Answer("LoginSucceeded", SessionId());
			break;
		case "Exit":
			Answer("ExitResult", "0");
			break;
		case "ShowFloatButton":
			floatButtonVisible = true;
			break;
		case "DestoryFloatButton":
			floatButtonVisible = false;
			break;
		case "Pay":
			payRequests.Add(args);
			break;
		default:
			throw new AndroidJavaException("no method " + method + " in " + JavaClass);
		}
		return null;
	}

	// Only a test's own call confirms a payment: the SDK then reports it to the game.
	public static void CompletePayment(string tradeId)
	{
		Answer("PaySucceeded", tradeId);
	}

	static void Answer(string message, string value)
	{
		if (callbackObject == null) return;
		GameObject target = GameObject.Find(callbackObject);
		if (target == null) return;
		target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
