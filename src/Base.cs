using UnityEngine;

/// <summary>
/// A side's base in the old battle: a unit that does not move, which a missile with no unit left
/// to chase flies at (GameManager.GetEnemyBase).
/// </summary>
[System.Serializable]
public class Base : Unit
{
}
