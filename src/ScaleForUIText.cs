/*
 * Keeps this object's x scale in step with the width of a label, so a background can stretch to
 * fit its text.
 */
using UnityEngine;

public class ScaleForUIText : MonoBehaviour {
	
	public UILabel myLabel;
	
	public Transform myTF;
	public Transform textTF;
	
	public float std;
	public float mul = 1;
	
	void Awake(){
		// Overwrites any transforms assigned in the Inspector with this object's transform and the
		// label's transform.
		myTF = transform;
		textTF = myLabel.transform;
		float foo;
		// Width = label x scale × relativeSize.x × mul + std. For example, 20 × 3 × 1 + 10 gives
		// 70. The y and z scales are kept.
		myTF.localScale = (new Vector3((foo=(textTF.localScale.x*myLabel.relativeSize.x*mul+std)),myTF.localScale.y,myTF.localScale.z));
	}
	
	void Update () {
		float foo;
		// Repeats the Awake calculation every frame, so the width follows changes to the text.
		myTF.localScale = (new Vector3((foo=(textTF.localScale.x*myLabel.relativeSize.x*mul+std)),myTF.localScale.y,myTF.localScale.z));
	}
}
