/*
 * When boons_gift_actv is empty, hides myTF and moves nextTf into its place. A click opens the
 * package only when the list has entries.
 */
using UnityEngine;

[System.Serializable]
public class Openchaozhi : MonoBehaviour
{
	public GameObject myTF;
	public GameObject nextTf;
	
	public virtual void Update()
	{
		if(PlayerData.singleTon.boons_gift_actv.Length<=0){
			myTF.SetActive(false);
			nextTf.transform.position=myTF.transform.position;
		}
	}
	
	public virtual void OnClick()
	{
		if(PlayerData.singleTon.boons_gift_actv.Length>0){
			package.singleTon.OpenPackage();
		}
	}
}
