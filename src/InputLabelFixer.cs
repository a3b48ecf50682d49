/*
 * Holds a label at its starting local position and raises its y when the label's relative height
 * is under 3.9.
 */
using UnityEngine;

public class InputLabelFixer : MonoBehaviour {
	public UILabel myLabel;
	public Transform  myLabelTF;
	public Vector3 myLabelPos;
	public void Awake () {
		myLabelPos = myLabelTF.localPosition;
	}
	
	// Update is called once per frame
	public void Update () {
		// Resetting first each frame keeps the offset from piling up.
		myLabelTF.localPosition =  myLabelPos;
		// Offset is (4 - height) * 22, so a height of 2 adds 44.
		if(myLabel.relativeSize.y < 3.9f)
			myLabelTF.localPosition =  myLabelTF.localPosition = new Vector3(
			                             myLabelTF.localPosition.x,
			                             myLabelTF.localPosition.y + (4 - myLabel.relativeSize.y) * 22,
			                             myLabelTF.localPosition.z);
	}
}
