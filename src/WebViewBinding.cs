/*
 * Shows and closes a web view through one Java object on Android. The eight-argument Show does the
 * work: it stores every value into the public static fields, then on Android passes them to the
 * Java side. The shorter overloads fill in missing values from those fields, so they reuse
 * whatever the last call set. For example, after Show(url, 2), a plain Show() opens the same URL
 * with position type 2. Settings are stored on every platform, but only Android makes a native
 * call.
 */
using UnityEngine;

public class WebViewBinding
{
    public static string webURL = @"http://www.baidu.com";
    public static int positionType = 1;
    public static float picScale = 1f;
    public static float marginLeft = 0;
    public static float marginTop = 0;
    public static float marginRight = 0;
    public static float marginBottom = 0;
    public static string closePictureName = "webview_close0";

    /// <summary>
    /// Created on first use by whichever of Show, Close or SetCallback runs first on Android, then
    /// shared by all three.
    /// </summary>
    private static AndroidJavaObject ajo;

    public static void Show()
    {
        Show(webURL, marginLeft, marginTop, marginRight, marginBottom, positionType, picScale, closePictureName);
    }

    public static void Show(string URL)
    {
        Show(URL, marginLeft, marginTop, marginRight, marginBottom, positionType, picScale, closePictureName);
    }

    public static void Show(float left, float top, float right, float bottom)
    {
        Show(webURL, left, top, right, bottom, positionType, picScale, closePictureName);
    }

    public static void Show(string URL, float left, float top, float right, float bottom)
    {
        Show(URL, left, top, right, bottom, positionType, picScale, closePictureName);
    }

    public static void Show(int posType)
    {
        Show(webURL, marginLeft, marginTop, marginRight, marginBottom, posType, picScale, closePictureName);
    }

    public static void Show(int posType, float scale)
    {
        Show(webURL, marginLeft, marginTop, marginRight, marginBottom, posType, scale, closePictureName);
    }

    public static void Show(int posType, float scale, string closePicName)
    {
        Show(webURL, marginLeft, marginTop, marginRight, marginBottom, posType, scale, closePicName);
    }

    public static void Show(string URL, int posType)
    {
        Show(URL, marginLeft, marginTop, marginRight, marginBottom, posType, picScale, closePictureName);
    }

    public static void Show(string URL, int posType, float scale)
    {
        Show(URL, marginLeft, marginTop, marginRight, marginBottom, posType, scale, closePictureName);
    }

    public static void Show(string URL, float left, float top, float right, float bottom, int posType)
    {
        Show(URL, left, top, right, bottom, posType, picScale, closePictureName);
    }

    public static void Show(string URL, float left, float top, float right, float bottom, int posType, float scale)
    {
        Show(URL, left, top, right, bottom, posType, scale, closePictureName);
    }
	
	public static void Show(string URL,float left, float top,float right,float bottom,int posType,float scale,string closePicName)
	{
        // Stored before the platform check, so these become the defaults for later calls even
        // where nothing is shown.
        webURL = URL;
        marginLeft = left;
        marginTop = top;
        marginRight = right;
        marginBottom = bottom;
        positionType = posType;
        picScale = scale;
        closePictureName = closePicName;

		if (Application.platform == RuntimePlatform.Android)
		{

            if (ajo == null)
            {
                ajo = new AndroidJavaObject("com.xl.webview.MainActivity");
            }

            // The eight values go in this fixed order. The Java WebViewShow method must take the
            // same order and types.
            ajo.Call("WebViewShow", new object[] {webURL, marginLeft, marginTop, marginRight, marginBottom, positionType, picScale, closePictureName});

        }
	}
	
	public static void Close()
	{
		if (Application.platform == RuntimePlatform.Android)
		{

            if (ajo == null)
            {
                ajo = new AndroidJavaObject("com.xl.webview.MainActivity");
            }

            // Sent to the same shared Java object that Show used.
            ajo.Call("WebViewClose");
        }
	}

	public static void SetCallback(string objName)
	{
		if (Application.platform == RuntimePlatform.Android)
		{

            if (ajo == null)
            {
                ajo = new AndroidJavaObject("com.xl.webview.MainActivity");
            }

            // Passes objName to the Java side. On other platforms nothing is called.
            ajo.Call("WebViewSetCallback", new object[] { objName });
        }
	}
}
