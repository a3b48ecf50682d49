/*
 * On click, deactivates the target GameObject, if one is assigned.
 */
using UnityEngine;

public class SimpleClose : MonoBehaviour {
	
	public GameObject target;
	
	void Start(){
	}
	
	void OnClick () {
		if(target){
			target.SetActive(false);
		}
	}
}
