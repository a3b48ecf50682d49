using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized strings and pictures for GlobalOption.langIndex (0 English, 1 Chinese). The strings
/// ship in Resources/LocLang.txt and the downloaded SLZHExtLang.txt adds to them; both are lines of
/// "key&lt;TAB&gt;English&lt;TAB&gt;Chinese", with "\n" in a text standing for a line break and lines
/// starting with '#' skipped. A key with no entry gives an empty string.
/// </summary>
[Serializable]
public class LocLang : MonoBehaviour
{
	public enum DartDeliveryControl { Transport, Assault }
	public enum TransportGroup { Prepare, Enter, BattleResult }
	public enum AssaultGroup { Prepare, NotEnough }

	[NonSerialized]
	public static LocLang singleTon;
	/// <summary>
	/// Objects told "OnLangChange" when the language changes; LocPic and LocTexture add themselves.
	/// </summary>
	[NonSerialized]
	public static List<GameObject> langChangeCbs = new List<GameObject>();
	[NonSerialized]
	public static Dictionary<string, string[]> locDic;
	public int curLangIndex;

	public virtual void Awake () {
		if(!singleTon) {
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if(singleTon != this) {
			Destroy(gameObject);
			return;
		}
		curLangIndex = GlobalOption.langIndex;
	}

	/// <summary>
	/// LangOption only changes GlobalOption.langIndex; the change is seen here and passed on.
	/// </summary>
	public virtual void Update () {
		if(curLangIndex == GlobalOption.langIndex) return;
		curLangIndex = GlobalOption.langIndex;
		foreach(GameObject cb in langChangeCbs.ToArray())
			if(cb) cb.SendMessage("OnLangChange", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Adds the entries of a language text; with overwrite an entry replaces the one of the same
	/// key, otherwise the existing one is kept.
	/// </summary>
	public virtual void ImportDic (string text, bool overwrite) {
		LoadDic();
		AddEntries(text, overwrite);
	}

	public static void LoadDic () {
		if(locDic != null) return;
		locDic = new Dictionary<string, string[]>();
		TextAsset baseText = Resources.Load("LocLang") as TextAsset;
		if(baseText) AddEntries(baseText.text, true);
	}

	public static void AddEntries (string text, bool overwrite) {
		foreach(string rawLine in text.Split('\n')) {
			string line = rawLine.TrimEnd('\r');
			if(line.Length == 0 || line[0] == '#') continue;
			string[] parts = line.Split('\t');
			if(parts.Length < 2) continue;
			string[] texts = new string[parts.Length - 1];
			for(int i = 1; i < parts.Length; i++) texts[i - 1] = parts[i].Replace("\\n", "\n");
			if(overwrite || !locDic.ContainsKey(parts[0])) locDic[parts[0]] = texts;
		}
	}

	/// <summary>
	/// The text in the current language, or the first language's when that column is empty.
	/// </summary>
	public static string GetLocString (string key) {
		LoadDic();
		string[] texts;
		if(string.IsNullOrEmpty(key)) return string.Empty;
		// A missing key comes back as itself (HelpManager ends its pages on one).
		if(!locDic.TryGetValue(key, out texts)) return key;
		if(GlobalOption.langIndex >= 0 && GlobalOption.langIndex < texts.Length && texts[GlobalOption.langIndex] != string.Empty)
			return texts[GlobalOption.langIndex];
		return texts[0];
	}

	/// <summary>
	/// Pictures live per language under Resources/LocPic/&lt;langIndex&gt;/, e.g.
	/// LocPic/1/BattleResult/head_win.
	/// </summary>
	public static Texture GetLocPic (string key) {
		return Resources.Load("LocPic/" + GlobalOption.langIndex + "/" + key) as Texture;
	}
}
