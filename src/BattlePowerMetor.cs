/*
 * Shows two bar gauges for a unit's attack and defence strength and keeps the gauge over the unit
 * on screen. Each Inti overload gathers a damage and a health figure and passes them to
 * Inti(float, float, Transform). That method turns each figure into a rank and a fraction using
 * the thresholds in aArray and dArray. LateUpdate then follows the unit and destroys the gauge
 * once the arrangement phase is over.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

[Serializable]
public class BattlePowerMetor : MonoBehaviour {
	public Transform myTF;
	public Transform myUnitTF;
	public Vector3 posOffset;
	[NonSerialized]
	public static int[] aArray = new int[]{200, 400, 800, 1600, 3200, 6400};
	[NonSerialized]
	public static int[] dArray = new int[]{1500, 3000, 6000, 12000, 24000, 48000};
	public Camera sceneCam;
	public Camera uiCam;
	public UIFilledSprite aBar;
	public UIFilledSprite dBar;
	public Color[] colorArray;
	public float gridCount;
	private int aRank;
	private int dRank;
	private float aRate;
	private float dRate;
	private float defaultY;
	public UnitTagDisplayer myTagDisplayer;
	public GameObject friendIcon;

	public BattlePowerMetor() {
		gridCount = 35;
		defaultY = -999f;
	}

	public virtual void Inti(UnitLogic data) {
		var dps = data.dpsForMetor;
		var hp = data.hpForMetor;
		Inti(dps, hp, data.transform.parent.parent);
		if (friendIcon)
			friendIcon.SetActive(UnitLogic.friendUnit == data);
	}

	public virtual void Inti(UnitData data, Transform unitTF) {
		if (data == null || !data.isValid) return;
		data.ReCountUnitRawData();
		var dps = data.rawDPS;
		var hp = data.rawHP;
		Inti(dps, hp, unitTF);
		if (myTagDisplayer)
			myTagDisplayer.Display(data.GetTagTextures());
	}

	/// <summary>
	/// The code reads x of the returned vector as the rank index and y as the amount reached toward
	/// that rank's threshold. A rank equal to the array length is clamped to the top rank and shown
	/// as a full bar. Colours come from index rank + 1, so colorArray needs at least seven entries.
	/// </summary>
	public virtual void Inti(float dmg, float hp, Transform unitTF) {
		if (unitTF) myUnitTF = unitTF;
		gameObject.SetActive(true);

		tempVector2 = GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(0, 0), (int)dmg, aArray);
		aRank = (int)tempVector2.x;
		if (aRank == aArray.Length) {
			aRank--;
			aRate = 1;
		} else
			aRate = tempVector2.y / float.Parse(string.Empty + aArray[aRank]);

		tempVector2 = GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(0, 0), (int)hp, dArray);
		dRank = (int)tempVector2.x;
		if (dRank == dArray.Length) {
			dRank--;
			dRate = 1;
		} else
			dRate = tempVector2.y / float.Parse(string.Empty + dArray[dRank]);

		aBar.color = colorArray[aRank + 1];
		// Bars fill in whole grid steps, with at least one step always lit. With 35 grids, a rate
		// of 0.5 gives ceil(17.5) = 18, so 18/35, and a rate of 0 still shows 1/35.
		aBar.fillAmount = Mathf.Max(1f, Mathf.Ceil(aRate * gridCount)) / gridCount;

		dBar.color = colorArray[dRank + 1];
		dBar.fillAmount = Mathf.Max(1f, Mathf.Ceil(dRate * gridCount)) / gridCount;
	}

	[NonSerialized]
	public static Vector2 tempVector2;

	public virtual void LateUpdate() {
		if (myUnitTF)
			if (sceneCam && uiCam) {
				// A defaultY of -999 means the height has not been captured yet. The first frame
				// with both cameras stores the gauge's own height, and later frames add the unit's
				// height to it.
				if (defaultY == -999f)
					defaultY = myTF.position.y;
				// The unit's offset point goes from world space into the scene camera's viewport
				// and back out through the UI camera, which places the gauge over the unit in UI
				// space.
				var point = sceneCam.WorldToViewportPoint(myUnitTF.parent.TransformPoint(myUnitTF.localPosition + posOffset));
				point = uiCam.ViewportToWorldPoint(point);
				myTF.position = new Vector3(point.x, defaultY + myUnitTF.position.y, point.z);
			} else
				myTF.position = myUnitTF.position + posOffset;
		if (GameManager.singleTon && !GameManager.singleTon.arrangePhase)
			Object.Destroy(gameObject);
	}
}
