/*
 * Destroys itself at start once the level award picture is flagged to disappear. A click opens the
 * award window only if unlockLevel is unlocked.
 */
using UnityEngine;

[System.Serializable]
public class LevelUpAward : MonoBehaviour
{
	public int unlockLevel;
	
	public virtual void Start()
	{
		if(ChongJiJiangLiMessage.singleTon.levelAwardPicDisappear)Destroy(gameObject);
	}
	
	public virtual void OnClick()
	{
		if(!PlayerData.singleTon.CheckLevelUnlock(unlockLevel))return;
		ChongJiJiangLiMessage.singleTon.openLevelAwardWindow();
	}
}
