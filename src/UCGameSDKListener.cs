/*
 * Handles UC SDK callbacks. Awake initialises the SDK and keeps this object across scenes. A
 * successful login sends the session id to the master server to set the player id or flag a
 * failure; logout and payment are forwarded to other managers; and an exit result of "0" quits.
 * Update and OnLevelWasLoaded hide and show the float button depending on the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UCGameSDKListener : MonoBehaviour
{
	// Game id issued by the UC platform.
	private const int ucGameId = 0;

	/// <summary>
	/// Tracks whether the float button is shown, so each hide or show call happens once per change
	/// rather than every frame.
	/// </summary>
	public static bool dashabiButtonDisplaying = true;
	
	public bool isDebug;

	public virtual void  Awake()
	{
		UCGameSDKBinding.Init(false,ucGameId,true,false);
		UCGameSDKBinding.SetCallBack(gameObject.name);
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual IEnumerator  LoginSucceeded(String sessionId)
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("tokenKey", sessionId);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData(GlobalOption.masterServerAd +  "platform/uc/login_check/", form, resultHash, true));
		if (resultHash.isValid)
		{
			Debug.Log(resultHash.rawData);
			// Only code "1" counts as success, making the player id "UC_" plus the account id. Any
			// other code, or a failed request, sets udidFail.
			if ((resultHash.hash["state"] as Hashtable)["code"] as String == "1")
				GlobalOption.playerUdid ="UC_"+ ((resultHash.hash["data"] as Hashtable)["accountId"] as String);
			else
				GlobalOption.udidFail = true; 
		}
		else{
			GlobalOption.udidFail = true; 
		}
		
		if (isDebug)
			Debug.Log("==> UC - LoginSucceeded");
	}
	
	public virtual void  LoginFailed()
	{
		GlobalOption.udidFail = true; 
		if (isDebug)
			Debug.Log("==> UC - LoginFailed");
	}
	
	public virtual void  LogOutSucceeded()
	{
		PlayerData.singleTon.Logout();
		
		if (isDebug)
			Debug.Log("==> UC - LogOutSucceeded");
	}
	
	public virtual void  PaySucceeded(String tradeId)
	{
		StartCoroutine(IapManager.singleTon.PurchaseComplete());
		NewPackage.singleTon.ClosePackage();
		
		if (isDebug)
			Debug.Log("==> UC - PaySucceeded - tradeId : " + tradeId);
	}

	public virtual void  ExitResult(String result)
	{
		if (isDebug)
			Debug.Log("==> UC - ExitResult - result : " + result);
		if (result == "0")
			Application.Quit();
	}
	
	public virtual void  OnLevelWasLoaded()
	{
		if (!dashabiButtonDisplaying && PlayerData.singleTon)
		{
			UCGameSDKBinding.ShowFloatButton();
			dashabiButtonDisplaying = true;
		}
	}
	
	public virtual void  Update()
	{
		// The button is hidden on the Start and MainGame scenes and while TurtManager.displaying
		// is set. OnLevelWasLoaded shows it again after the next scene load, once PlayerData
		// exists.
		if (dashabiButtonDisplaying)
			if (Application.loadedLevelName == "Start" || Application.loadedLevelName == "MainGame" || TurtManager.displaying)
			{
				UCGameSDKBinding.DestoryFloatButton();
				dashabiButtonDisplaying = false;
			}
	}
	
}
