using UnityScript.Lang;

/// <summary>
/// One tier of the consume activity: the gems to spend and the awards, [[type, content], ...].
/// </summary>
[System.Serializable]
public class ConsumeAward {
	public int ConsumeNum;
	public Array IconArray;
	
	public virtual void ConsumeAwardNew(string key, Array awards){
		int.TryParse(key, out ConsumeNum);
		IconArray = awards;
	}
}
