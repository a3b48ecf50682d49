using UnityEngine;

/// <summary>
/// Only holds inspector-assigned anchor transforms for unit groups.
/// </summary>
public class UnitTeamAnchor : MonoBehaviour{
	
	//various unit group config
	public Transform[] anchors;
	
	

	

	
}
