/*
 * Each frame, shows a fixed prefix followed by the count of the VOUCHER_M item.
 */
using UnityEngine;

public class VoucherDisplayer : MonoBehaviour {
	
	public UILabel myTextMesh;
	void Start () {
	
	}
	
	void Update () {
		myTextMesh.text = "軍  " + ItemManager.singleTon.myItemDic["VOUCHER_M"].count;
	}
}
