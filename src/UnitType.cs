using UnityEngine;

/// <summary>
/// Machine or creature: picks the hit effect and the way a unit dies. UnitLogic spells the
/// machine Mechine and 002's Bullet spells it Machine; both name the same value.
/// </summary>
[System.Serializable]
public enum UnitType
{
	Mechine,
	Creature,
	Machine = Mechine
}
