using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

/// <summary>
/// Boss challenge banner. It fades its three materials in through myAlpha, scrolls the bar texture,
/// and asks to fight the boss when clicked.
/// </summary>
[Serializable]
public class BossAni : MonoBehaviour
{
	public float myAlpha;

	public Material barMat;

	public Material bgMat;

	public Material logoMat;

	public GameObject logo;

	public iTween.EaseType logoFlyType;

	/// <summary>
	/// Waits use real time and the scale uses ignoretimescale, so the intro plays even when the
	/// time scale is zero. The collider is enabled once the 0.5 s logo scale ends.
	/// </summary>
	public virtual IEnumerator Start()
	{
		ApplyAlpha();
		iTween.ScaleBy(logo, iTween.Hash("x", 0.25f, "y", 0.25f, "easeType", logoFlyType, "time", 0.5f, "ignoretimescale", true));
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(0.5f));
		GetComponent<Collider>().enabled = true;
	}

	public virtual void Update()
	{
		// Alpha climbs at 2 per real second, so from 0 it reaches the clamp of 1 in 0.5 s.
		myAlpha += Timer.deltaRealTime * 2;
		if (!(myAlpha <= 1))
		{
			myAlpha = 1;
		}
		ApplyAlpha();
		Vector2 vector = default(Vector2);
		Material material = barMat;
		Vector2 mainTextureOffset = barMat.mainTextureOffset;
		float x = mainTextureOffset.x;
		Vector2 val = mainTextureOffset;
		// The bar texture scrolls 1.5 UV units per real second, and the offset is never reset.
		float num = x + 1.5f * Timer.deltaRealTime;
		val.x = num;
		vector = (material.mainTextureOffset = val);
	}

	public virtual void ApplyAlpha()
	{
		float num = myAlpha;
		Color color = barMat.color;
		color.a = num;
		barMat.color = color;
		float num2 = myAlpha;
		Color color2 = bgMat.color;
		color2.a = num2;
		bgMat.color = color2;
		float num3 = myAlpha;
		Color color3 = logoMat.color;
		color3.a = num3;
		logoMat.color = color3;
	}

	public virtual void OnClick()
	{
		BattleResultManager.singleTon.AskFightBoss();
	}

	public virtual void Main()
	{
	}
}
