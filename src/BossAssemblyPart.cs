using UnityEngine;

/// <summary>
/// The part a unit plays in an assembled boss: an ordinary unit is None.
/// </summary>
[System.Serializable]
public enum BossAssemblyPart
{
	None,
	Head,
	Chassic,
	Turret
}
