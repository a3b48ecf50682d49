using UnityEngine;
using System.Collections;

/// <summary>
/// The sign-in award: the award table from the config and the player's sign-in state from the
/// login. One instance survives scene loads.
/// </summary>
[System.Serializable]
public class QianDaoJiangLiMessage : MonoBehaviour {
	[System.NonSerialized]
	public static QianDaoJiangLiMessage singleTon;
	[System.NonSerialized]
	public static Hashtable ward;
	// [days signed in a row, "true" once today's award is received].
	[System.NonSerialized]
	public static UnityScript.Lang.Array continuum;
	
	public virtual void Awake(){
		if(!singleTon){
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}else
			Destroy(gameObject);
	}
	
	/// <summary>
	/// On a new day today's award is not received yet, so the sign-in warning shows.
	/// </summary>
	public virtual void updataDayValue(){
		if(continuum == null)	return;
		continuum[1] = "false";
		WarningManager.AddWarning("qiandao", string.Empty, 0, 0, string.Empty);
	}
}
