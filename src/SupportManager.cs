using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// The player's supports (skills) and their levels. Each support's power per level comes from
/// the server's config ("skill": index to its powers, "power" a comma list with level 0 first);
/// the guild's technologies ("tech": index to the power the guild adds) add to it. Battle power,
/// hit points and IP read the powers by index through GetPower. A support just upgraded waits
/// cantUpgradeCd seconds before the next upgrade, unless its cooldown is cleared.
/// </summary>
[System.Serializable]
public class SupportManager : MonoBehaviour
{
	public static SupportManager singleTon;

	public static float cantUpgradeCd;
	public static int cleanCdPrice;
	public static int cleanSkillCdPrice;

	public int[] supportLevel = new int[0];
	public float[] supportUpgradeCd = new float[0];
	public Dictionary<int, float[]> supportPowers = new Dictionary<int, float[]>();
	public Dictionary<int, float> unionPowers = new Dictionary<int, float>();

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual void Update()
	{
		for (int i = 0; i < supportUpgradeCd.Length; i++)
			supportUpgradeCd[i] = Mathf.Max(0, supportUpgradeCd[i] - Time.deltaTime);
	}

	/// <summary>
	/// The power of support index at the player's level of it plus the guild's; 0 for an index
	/// neither gives.
	/// </summary>
	public virtual float GetPower(int index)
	{
		float power = 0;
		if (index < supportLevel.Length && supportPowers.ContainsKey(index))
			power = supportPowers[index][Mathf.Min(supportLevel[index], supportPowers[index].Length - 1)];
		if (unionPowers.ContainsKey(index))
			power += unionPowers[index];
		return power;
	}

	public virtual void IntiFromWeb(Hashtable hash)
	{
		supportPowers.Clear();
		int count = 0;
		foreach (DictionaryEntry de in hash)
		{
			int index = int.Parse(de.Key as string);
			supportPowers[index] = GlobalFormulaForEquipSystem.StringToFloatArray((de.Value as Hashtable)["power"] as string, ",");
			count = Mathf.Max(count, index + 1);
		}
		SetSupportCount(count);
	}

	public virtual void IntiUnionSupportData(Hashtable hash)
	{
		unionPowers.Clear();
		foreach (DictionaryEntry de in hash)
			unionPowers[int.Parse(de.Key as string)] = float.Parse(de.Value as string);
	}

	/// <summary>
	/// The player's supports from the server: index to its "level" and its upgrade cooldown
	/// "cd" in seconds.
	/// </summary>
	public virtual void ImportDataFromWeb(Hashtable hash)
	{
		foreach (DictionaryEntry de in hash)
		{
			int index = int.Parse(de.Key as string);
			Hashtable support = de.Value as Hashtable;
			SetSupportCount(index + 1);
			int.TryParse(support["level"] as string, out supportLevel[index]);
			if (support.ContainsKey("cd"))
				float.TryParse(support["cd"] as string, out supportUpgradeCd[index]);
		}
	}

	/// <summary>
	/// The levels saved on the device: one per support, split by "{n}".
	/// </summary>
	public virtual void ImportData(string str)
	{
		if (string.IsNullOrEmpty(str))
			return;
		string[] levels = Regex.Split(str, "{n}", RegexOptions.IgnoreCase);
		SetSupportCount(levels.Length);
		for (int i = 0; i < levels.Length; i++)
			int.TryParse(levels[i], out supportLevel[i]);
	}

	public virtual void CoolDownAllSupports()
	{
		for (int i = 0; i < supportUpgradeCd.Length; i++)
			supportUpgradeCd[i] = 0;
	}

	private void SetSupportCount(int count)
	{
		if (count <= supportLevel.Length)
			return;
		System.Array.Resize(ref supportLevel, count);
		System.Array.Resize(ref supportUpgradeCd, count);
	}
}
