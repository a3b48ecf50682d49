/*
 * On Android only, creates the Java class handle once and calls its static TrustEveryone method.
 * On other platforms the call does nothing.
 */
using UnityEngine;

public class TrustEveryoneBinding
{
    // java类，静态类
    private static AndroidJavaClass ajc;

    /// <summary>
    /// 只有在android平台下Https访问才生效
    /// </summary>
	public static void TrustEveryone()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.xl.trusteveryone.MainActivity");
            }

            ajc.CallStatic("TrustEveryone");
        }
    }
}
