using UnityEngine;

/// <summary>
/// What a turret, and so a unit, can aim at: ground units, planes, or both.
/// </summary>
[System.Serializable]
public enum TargetType
{
	None,
	GroundOnly,
	AirOnly,
	GroundAndAir
}
