/*
 * Where an item fits: human weapons, turret sizes, chassis, upgrading or selling.
 */
using UnityEngine;

[System.Serializable]
public enum CompatibleType
	{
	humanWeapon,
	smallTurret,
	bigTurret,
	hugeTurret,
	robotTurret,
	chassis,
	forUpgrade,
	forSell,
	midTurret
	}
