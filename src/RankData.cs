/// <summary>
/// Fills friend data from a table row, with index 0 ranked as 1.
/// </summary>
[System.Serializable]
public class RankData : FriendData {
	
	public virtual void Inti (System.Collections.Hashtable tabel,int index ){
		ImportFriendDataNew(tabel["uid"] as string, tabel);
		rank = index + 1;
	}
	
}
