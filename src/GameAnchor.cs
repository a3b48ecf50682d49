using UnityEngine;

/// <summary>
/// The battle map's root in the additively loaded battle scene. A map holds several places a
/// battle can be fought; AnchorTo moves the map so the level's place lies under the battle.
/// </summary>
[System.Serializable]
public class GameAnchor : MonoBehaviour
{
	public static GameAnchor instance;

	public Transform myTF;
	public Transform[] anchors;

	public virtual void Awake()
	{
		instance = this;
		if (!myTF)
			myTF = transform;
	}

	/// <summary>
	/// Shifts the map by the distance from anchor index to the battle's centre, the
	/// MainGameManager's position.
	/// </summary>
	public virtual void AnchorTo(int index)
	{
		myTF.position += MainGameManager.singleTon.transform.position - anchors[index].position;
	}
}
