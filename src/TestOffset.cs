/*
 * Test button that sets a random popup offset, with each axis between -0.5 and 0.5, and logs it.
 */
using UnityEngine;

[System.Serializable]
public class TestOffset : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		Vector2 temp = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
		
		Debug.Log("设置偏移为 "+ temp);
		PopupManager.SetOffset(temp);
	}
	
	public virtual void  Main (){
	}
	
	
}
