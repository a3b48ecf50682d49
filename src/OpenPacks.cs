/*
 * Keeps the object shown only for players whose VIP level and VIP experience are both zero. A
 * click opens ShouChongLibao.
 */
using UnityEngine;

[System.Serializable]
public class OpenPacks : MonoBehaviour
{
	
	public virtual void Update()
	{
		if(PlayerData.singleTon.playerVipLevel==0&&PlayerData.singleTon.playerVipExp==0){
			gameObject.SetActive(true);
		}else{
			gameObject.SetActive(false);
		}
	}
	
	public virtual void OnClick()
	{
		ShouChongLibao.singleTon.OpenShouChongLibao();
	}
}
