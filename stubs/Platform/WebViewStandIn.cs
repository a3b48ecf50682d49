// Stand-in for the web view plug-in (Java class com.xl.webview.MainActivity), which the game
// reaches through AndroidJavaObject in src/WebViewBinding.cs. No page is rendered: it
// holds the page it was asked to show, its margins and whether it is showing.
using UnityEngine;

public static class WebViewStandIn
{
	public const string JavaClass = "com.xl.webview.MainActivity";

	public static string url;
	public static object[] showArgs;
	public static bool visible;
	public static string callbackObject;

	public static void Register()
	{
		url = null;
		showArgs = null;
		visible = false;
		callbackObject = null;
		Engine.RegisterJava(JavaClass, Call);
	}

	static object Call(string method, object[] args)
	{
		switch (method)
		{
		case "WebViewShow":
			url = (string)args[0];
			showArgs = args;
			visible = true;
			break;
		case "WebViewClose":
			visible = false;
			break;
		case "WebViewSetCallback":
			callbackObject = (string)args[0];
			break;
		default:
			throw new AndroidJavaException("no method " + method + " in " + JavaClass);
		}
		return null;
	}
}
