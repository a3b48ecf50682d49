/*
 * On click, passes this object's style number to contralMap.contralmap.SelectStyle.
 */
using UnityEngine;

[System.Serializable]
public class  selectStyle : MonoBehaviour
{
	public int style;
	
	public void OnClick()
	{
		contralMap.contralmap.SelectStyle(style);
	}
}
