/*
 * Opens the novice gift window, but only once its shared instance exists.
 */
using UnityEngine;

[System.Serializable]
public class OpenNoviceGiftWindow : MonoBehaviour
{
	public void OnClick ()
	{
		if (NoviceGift.singleTon)
			NoviceGift.singleTon.OpenNoviceGiftWindow ();
	}
}
