using System;
using UnityEngine;

/// <summary>
/// One day's row of award icon places in RecruitsPackage: afm holds the anchors the day's icons
/// are put on, in order.
/// </summary>
[Serializable]
public class IconShowTF
{
	public Transform[] afm;
}
