/*
 * Forwards a click to the shared selection handler with this component's selectID.
 */
using UnityEngine;


[System.Serializable]
public class attackPartSelect : MonoBehaviour {


	public int selectID;
	
	public virtual  void  OnClick ( ){
		selectMessage.mySelectMessage.mySelection(selectID);
	}

	public virtual  void  Main ( ){
	}
}
