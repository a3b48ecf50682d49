/*
 * Holds inspector references for a purchase window (popup manager, button prefab and table) and
 * defines no behaviour.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class IapWindow : UnityEngine.MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent = false;
	public IapButton ipaItemPrefab;
	public UITable myTabel;
	[System.NonSerialized]
	public static int i = 0;
	public IapWindow () {}
}
