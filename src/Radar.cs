/*
 * Draws minimap dots by emitting short-lived particles at map-scaled positions, colored by side.
 * Awake stores the singleton and fixes the map center at the midpoint of the two camera borders,
 * and each call maps a world position relative to that center.
 */
using UnityEngine;

[System.Serializable]
public class Radar : MonoBehaviour {
	
	[System.NonSerialized]
	public static Radar singleTon;
	
	public ParticleSystem radarDot;
	
	public Transform camUpBorder;
	public Transform camDownBorder;
	
	public Vector3 mapCenter;
	
	public float scaleDown = 0.1f;
	
	public ParticleSystem mainPlayerDot;
	
	public Color playerColor = Color.blue;
	public Color enemyColor = Color.red;
	public Color allieColor = Color.green;
	
	[System.NonSerialized]
	public static Color tempColor;
	[System.NonSerialized]
	public static Vector3 tempVector3;
	
	public void Awake()
	{
		singleTon = this;
		mapCenter = (camUpBorder.position + camDownBorder.position)/2;
		
		// In game mode 199, unless setup1 is "Allie", player and enemy colors swap.
		if(GlobalOption.gameMode == 199 && GlobalOption.setup1 != "Allie")
		{
			playerColor = Color.red;
			enemyColor = Color.blue;
		}
		
		
	}
	
	
	public void CallRadarDot(Transform pos, int playerSide)
	{
		// Side 0 is the player, 1 the enemy, and any other value an ally.
		if(playerSide == 0)
			tempColor = playerColor;
		else if(playerSide == 1)
			tempColor = enemyColor;
		else
			tempColor = allieColor;
		
		// The offset is scaled by 0.1, flattened, and its z divided by the level length; e.g.
		// (50,3,200) with length 40 gives (5,0,0.5).
		tempVector3 = (pos.position - mapCenter) * 0.1f;
		tempVector3.y = 0;
		
		tempVector3.z = tempVector3.z / GlobalOption.selectedLevel.levelLandLength;
		
		radarDot.Emit(tempVector3, Vector3.zero, 0.5f, 0.5f, tempColor);		
	}
	
	/// <summary>
	/// Uses the same mapping as CallRadarDot, but emits white on the separate main player system.
	/// </summary>
	public void CallMainPlayerDot(Transform pos)
	{
		
		tempVector3 = (pos.position - mapCenter) * 0.1f;
		tempVector3.y = 0;
		
		tempVector3.z = tempVector3.z / GlobalOption.selectedLevel.levelLandLength;
		
		mainPlayerDot.Emit(tempVector3, Vector3.zero, 0.5f, 0.5f, Color.white);		
	}
	
}
