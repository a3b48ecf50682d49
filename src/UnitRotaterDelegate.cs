/*
 * Forwards press and drag events to a UnitRotater and sums how far the pointer moved since the
 * press. A click reports by SendMessage only when the total stays small, which tells a tap apart
 * from a drag.
 */
using UnityEngine;

[System.Serializable()]
public class UnitRotaterDelegate : MonoBehaviour
{

	public UnitRotater myRotater;

	public GameObject clickReportObj;
	public string clickReportFunc;
	public float totalDrag = 0;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}




	void OnPress(bool bol)
	{
		if (myRotater != null)
			myRotater.OnPress(bol);
		
		if (bol)
			totalDrag = 0;
	}
	
	void OnDrag(Vector2 delta)
	{
		if (myRotater != null)
			myRotater.OnDrag(delta);
		
		// Each axis counts as a fraction of the screen, so moving 10% of the width and 5% of the
		// height adds 0.15, which is enough to cancel the click.
		totalDrag+=Mathf.Abs(delta.x/Screen.width) + Mathf.Abs(delta.y/Screen.height);		
	}
	
	void OnClick()
	{
		if (totalDrag<0.1f)
		if ((clickReportObj!=null) && (!string.IsNullOrEmpty(clickReportFunc)))
		clickReportObj.SendMessage(clickReportFunc,  SendMessageOptions.DontRequireReceiver);
	}
}
