/*
 * Fades in a boss prompt and then makes it clickable. Start applies the current alpha, scales the
 * logo by 0.25 over half a second while ignoring the time scale, and then enables the collider so
 * that OnClick can ask BattleResultManager to start the boss fight. Each frame, Update raises the
 * alpha shared by the bar, background and logo materials and scrolls the bar texture sideways.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class BossAni : MonoBehaviour
{
	public float myAlpha;

	public Material barMat;

	public Material bgMat;

	public Material logoMat;

	public GameObject logo;

	public iTween.EaseType logoFlyType;

	public virtual IEnumerator Start()
	{
		ApplyAlpha();
		iTween.ScaleBy(logo, iTween.Hash("x", 0.25f, "y", 0.25f, "easeType", logoFlyType, "time", 0.5f, "ignoretimescale", true));
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(0.5f));
		GetComponent<Collider>().enabled = true;
	}

	public virtual void Update()
	{
		// Alpha rises by 2 per real second and is capped at 1, so starting from 0 the prompt is
		// fully opaque after 0.5 seconds.
		myAlpha += Timer.deltaRealTime * 2;
		if (!(myAlpha <= 1))
		{
			myAlpha = 1;
		}
		ApplyAlpha();
		Vector2 mainTextureOffset = barMat.mainTextureOffset;
		mainTextureOffset.x = mainTextureOffset.x + 1.5f * Timer.deltaRealTime;
		barMat.mainTextureOffset = mainTextureOffset;
	}

	public virtual void ApplyAlpha()
	{
		Color barColor = barMat.color;
		barColor.a = myAlpha;
		barMat.color = barColor;
		Color bgColor = bgMat.color;
		bgColor.a = myAlpha;
		bgMat.color = bgColor;
		Color logoColor = logoMat.color;
		logoColor.a = myAlpha;
		logoMat.color = logoColor;
	}

	public virtual void OnClick()
	{
		BattleResultManager.singleTon.AskFightBoss();
	}

	public virtual void Main()
	{
	}
}
