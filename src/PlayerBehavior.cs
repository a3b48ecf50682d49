using UnityEngine;

/// <summary>
/// How one side of the battle fights: the strategy its units' strategy hooks follow.
/// </summary>
[System.Serializable]
public class PlayerBehavior : MonoBehaviour
{
	public StrategyType strategyType;
}
