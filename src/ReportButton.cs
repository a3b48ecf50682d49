/*
 * Starts ReportUIManager's Open coroutine on this component when clicked.
 */
using UnityEngine;

[System.Serializable]
public class ReportButton : MonoBehaviour
{
	#region methods
	
	
	public virtual void OnClick()
	{
		StartCoroutine(ReportUIManager.singleTon.Open());
	}
	
	#endregion
}
