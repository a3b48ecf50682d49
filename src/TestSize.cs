/*
 * Test button that sets a random popup scale between 0.5 and 2 and logs it.
 */
using UnityEngine;

[System.Serializable]
public class TestSize : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		float testSize = Random.Range(0.5f, 2);
		
		Debug.Log("设置缩放为 " + testSize);
		PopupManager.SetSize(testSize);
	}
	
	public virtual void  Main (){
	}
	
	
}
