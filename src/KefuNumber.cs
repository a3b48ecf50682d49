using UnityEngine;

public class KefuNumber : MonoBehaviour {
	/// <summary>
	/// Static text set from elsewhere. It is read only in Start, so later changes need the label to
	/// start again.
	/// </summary>
	public static string info;
	public UILabel label;

	public void  Start () {
		if(!string.IsNullOrEmpty(info))
			label.text = info;
	}
	
	// Update is called once per frame
	public void Update () {

	}
}
