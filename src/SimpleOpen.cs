/*
 * On click, activates the target GameObject, if one is assigned.
 */
using UnityEngine;

public class SimpleOpen : MonoBehaviour {
	
	public GameObject target;
	
	void Start(){
	}
	
	void OnClick () {
		if(target){
			target.SetActive(true);
		}
	}
}
