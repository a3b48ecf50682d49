using UnityEngine;

/// <summary>
/// The old battle's player input: a build button orders a unit from the player's side, a tap on
/// the field makes the enemy unit nearest to it the forced target.
/// </summary>
[System.Serializable]
public class GameControler : MonoBehaviour
{
	public static GameControler singleTon;

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual void PlayerTapBuildButton(int index)
	{
		GameManager.singleTon.player.BuildUnit(index);
	}

	public virtual void TapReceive(Vector3 pos)
	{
		if (GameManager.singleTon.arrangePhase || !GameManager.singleTon.tapToAttack)
			return;
		// The old forced target is dropped first, or the search would return it again.
		GameManager.singleTon.forceEnemyUnit = null;
		GameManager.singleTon.forceEnemyUnit = GameManager.singleTon.SearchATarget(pos, true);
	}
}
