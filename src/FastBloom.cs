using System;
using UnityEngine;

/// <summary>
/// The camera's bloom effect: on while enabled, as bright as intensity (UpgradeAnimListener
/// flashes it up to 2.5 and fades it back to 0).
/// </summary>
[Serializable]
public class FastBloom : MonoBehaviour
{
	public float intensity;
}
