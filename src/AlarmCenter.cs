/*
 * Stores the latest instance in singleTon on Awake. When sound is enabled, BeepStart shows
 * alarmObj and sets UICamera.noFuckingControl for half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AlarmCenter : MonoBehaviour
{
	static public AlarmCenter singleTon;
	public GameObject alarmObj;
	
	
	public virtual void Awake()
	{
		singleTon = this;
	}
	
	public virtual IEnumerator BeepStart()
	{
		if(GlobalOption.enableSound)
		{
			alarmObj.SetActive(true);
			UICamera.noFuckingControl = true;
			yield return new WaitForSeconds(0.5f);
			UICamera.noFuckingControl = false;
		}
	}
}
