/*
 * A floating damage or healing number tied to a unit. Inti links it to the unit through the unit's
 * myDamageText field, and UpdateDamage adds further amounts, resets the no-update timer, rewinds
 * the animation and restores the fade. Update unlinks the unit after 0.3 s without an update or
 * 0.6 s in total, fades the label, and destroys the object when the alpha runs out. OnDestroy
 * removes it from its life bar's list.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class DamageText : MonoBehaviour
{
	[NonSerialized]
	public static float timeToReleaseIfNoUpdate = 0.3f;

	[NonSerialized]
	public static float timeToForceReleash = 0.6f;

	public Transform myTF;

	public Unit myUnit;

	public UILabel myLabel;

	public UnityEngine.UI.Text myText;

	public LifeBar myLifeBar;

	public float textAlpha;

	public Animation myAnimation;

	public float curNoUpdateTime;

	public float curForceReleaseTime;

	public int totalDamage;

	public virtual void Update()
	{
		curNoUpdateTime += Time.deltaTime;
		curForceReleaseTime += Time.deltaTime;
		if (!(curNoUpdateTime < timeToReleaseIfNoUpdate) && myUnit)
		{
			Release();
		}
		if (!(curForceReleaseTime < timeToForceReleash) && myUnit)
		{
			Release();
		}
		// textAlpha starts at 2 and drops by 4 per second, so the label stays fully opaque for
		// 0.25 s, fades over the next 0.25 s, and the object is destroyed once the value goes
		// below 0.
		textAlpha -= Time.deltaTime * 4;
		if (!(textAlpha >= 0))
		{
			Object.Destroy(gameObject);
		}
		float alpha = Mathf.Clamp01(textAlpha);
		Color color = myLabel.color;
		color.a = alpha;
		myLabel.color = color;
	}

	public virtual void Inti(int damageAmount, Unit unit)
	{
		gameObject.SetActive(true);
		totalDamage = damageAmount;
		myUnit = unit;
		if (myUnit)
		{
			myUnit.myDamageText = this;
		}
		// Positive amounts show with a minus sign; zero or negative amounts show as healing in
		// white, so -30 becomes "+30".
		if (damageAmount > 0)
		{
			myLabel.text = RuntimeServices.op_Addition("-", totalDamage);
		}
		else
		{
			myLabel.color = Color.white;
			myLabel.text = RuntimeServices.op_Addition("+", totalDamage * -1);
		}
		textAlpha = 2;
	}

	public virtual void UpdateDamage(int damageAmount)
	{
		curNoUpdateTime = 0;
		totalDamage += damageAmount;
		// The sign of this call's amount picks the prefix and colour, while the number shown is
		// the running total.
		if (damageAmount > 0)
		{
			myLabel.text = RuntimeServices.op_Addition("-", totalDamage);
		}
		else
		{
			myLabel.color = Color.white;
			myLabel.text = RuntimeServices.op_Addition("+", totalDamage * -1);
		}
		myAnimation.Rewind();
		textAlpha = 2;
	}

	public virtual void Release()
	{
		if (myUnit)
		{
			myUnit.myDamageText = null;
		}
		myUnit = null;
	}

	public virtual void OnDestroy()
	{
		if (myLifeBar) myLifeBar.myTexts.Remove(this);
	}

	public virtual void Main()
	{
	}
}
