/*
 * Forwards SDK calls to one Java object. Each method creates that object from the class name in
 * package if it does not exist yet, then calls the Java instance method of the same name with the
 * arguments unchanged. The object is kept in the public ajo field and reused, so changing package
 * after the first call has no effect unless ajo is set back to null. Unlike the other bindings, no
 * method here checks the platform.
 */
using UnityEngine;

public class UCGameSDKBinding
{
    public static AndroidJavaObject ajo = null;

    /// <summary>
    /// Read only when ajo is first created.
    /// </summary>
    public static string package = "com.mmt.tksj.uc.MainActivity";

    public static void Init(bool debugMode, int gameId, bool enablePayHistory, bool enableLogout)
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("Init", debugMode, gameId, enablePayHistory, enableLogout);
    }

    public static void Login()
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("Login");
    }

    public static void Exit()
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("Exit");
    }

    public static void CreateFloatButton()
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("CreateFloatButton");
    }

    public static void ShowFloatButton()
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("ShowFloatButton");
    }

    public static void DestoryFloatButton()
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("DestoryFloatButton");
    }

    public static void Pay(float amount, string roleId, string roleName, string grade, string cporderid, string notifyUrl)
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        // amount goes over as a Java float and the other values as strings. The Java Pay method
        // must take exactly this parameter list.
        ajo.Call("Pay", amount, roleId, roleName, grade, cporderid, notifyUrl);
    }

    public static void SubmitExtendData(string roleId, string roleName, int roleLevel,
        string zoneId, string zoneName, string roleCTime, string roleLevelMTime)
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        // roleLevel is the only int. The Java method must accept all seven arguments in this
        // order.
        ajo.Call("SubmitExtendData", roleId, roleName, roleLevel,
            zoneId, zoneName, roleCTime, roleLevelMTime);
    }

    public static void Logout()
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("Logout");
    }

    public static void SetCallBack(string objname)
    {
        if (ajo == null)
        {
            ajo = new AndroidJavaObject(package);
        }

        ajo.Call("SetCallBack", objname);
    }
}
