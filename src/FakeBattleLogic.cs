using UnityEngine;

/// <summary>
/// The tutorial's scripted first battle (game mode 99): TurtManager moves it to phase 1 once the
/// arrange phase has ended.
/// </summary>
[System.Serializable]
public class FakeBattleLogic : MonoBehaviour
{
	public static FakeBattleLogic singleTon;

	public int fakePhase;

	public virtual void Awake()
	{
		singleTon = this;
	}
}
