/*
 * At start, raises or clears the "7daygift" warning from RecruitsPackage.novice_gift_status, and
 * skips this once static statu is set. A click opens the recruit package if unlockLevel is
 * unlocked.
 */
using UnityEngine;

[System.Serializable]
public class SevenDaysAward : MonoBehaviour
{
	public int unlockLevel;
	public bool giftStatu;
	
	static public bool statu;
	
	public virtual void Start()
	{
		if(!statu)
		{
			if(RecruitsPackage.novice_gift_status.length > 0)
			{
				for(int i = 0; i < RecruitsPackage.novice_gift_status.length; i++)
				{
					// Each pass overwrites giftStatu, so only the last entry decides: 0 or 1 gives
					// true.
					if(int.Parse((string)(RecruitsPackage.novice_gift_status[i]))!=0&&int.Parse((string)(RecruitsPackage.novice_gift_status[i]))!=1)
					{
						giftStatu = false;
					}
					else
					{
						giftStatu = true;
					}
				}
			}
			
			if(giftStatu)
			{
				WarningManager.AddWarning("7daygift");
				statu = true;
			}
			else
			{
				WarningManager.RemoveWarning("7daygift");
			}
		}
	}
	
	public virtual void OnClick()
	{
		if(!PlayerData.singleTon.CheckLevelUnlock(unlockLevel))return;
		RecruitsPackage.singleTon.OpenRecruitsPackage();
	}
}
