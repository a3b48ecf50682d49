/*
 * Test button that calls PopupManager.Inti when clicked.
 */
using UnityEngine;

[System.Serializable]
public class TestInti : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		PopupManager.Inti();	
	}
	
	public virtual void  Main (){
	}
	
	
}
