using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The labour screen. Group 0 shows the player's factories and the slave working in each, group
/// 1 the history of fights over slaves, group 2 the friends a captured player can ask for help.
/// </summary>
[System.Serializable]
public class GrabSlaveManager : MonoBehaviour {
	public static GrabSlaveManager singleTon;
	// Ammo spent on one capture or rescue fight.
	[System.NonSerialized]
	public static int fightBP = 1;
	// The factory the next captured slave goes to.
	[System.NonSerialized]
	public static int clickedGrabFactoryIndex;
	
	public int curGroup = -1;
	public GameObject[] groupRoots;
	public UILabel[] factoryLabels;
	public GameObject[] grabButtons;
	public GameObject[] operateButtons;
	public Transform listRoot;
	public UITable listRootTable;
	public HistoryDisplayer historyPrefab;
	public SlaveDisplayer helpPrefab;
	
	public virtual void Awake(){
		singleTon = this;
	}
	
	public virtual void Start(){
		StartCoroutine(SelectGroup(0));
	}
	
	public virtual IEnumerator SelectGroup(int index){
		curGroup = index;
		for(int i = 0; i < groupRoots.Length; i++)
			groupRoots[i].SetActive(i == index);
		if(index == 0){
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/info/", form, resultHash, true));
			if(resultHash.isValid)	ShowFactories(resultHash.hash["slaves"] as Hashtable);
		}else{
			foreach(Transform child in listRoot)
				Destroy(child.gameObject);
			if(index == 1){
				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/history/", form, resultHash, true));
				if(resultHash.isValid){
					foreach(Hashtable history in resultHash.hash["list"] as UnityScript.Lang.Array){
						HistoryDisplayer newHistory = Instantiate(historyPrefab) as HistoryDisplayer;
						newHistory.transform.parent = listRoot;
						newHistory.Inti(history);
						newHistory.gameObject.SetActive(true);
					}
				}
			}else{
				yield return StartCoroutine(FriendManager.singleTon.GetFriendsNew());
				foreach(FriendData fd in FriendManager.singleTon.friendList){
					SlaveDisplayer newHelp = Instantiate(helpPrefab) as SlaveDisplayer;
					newHelp.transform.parent = listRoot;
					newHelp.listType = 1;
					newHelp.Inti(fd);
					newHelp.gameObject.SetActive(true);
				}
			}
			listRootTable.Reposition();
		}
	}
	
	/// <summary>
	/// slaves holds a player table per factory index; an empty factory can take a new slave, a
	/// full one shows the operate buttons.
	/// </summary>
	public virtual void ShowFactories(Hashtable slaves){
		for(int i = 0; i < factoryLabels.Length; i++){
			Hashtable slave = slaves[string.Empty + i] as Hashtable;
			factoryLabels[i].text = slave != null ? slave["nickname"] as string : string.Empty;
			grabButtons[i].SetActive(slave == null);
			operateButtons[i].SetActive(slave != null);
		}
	}
	
	/// <summary>
	/// Opens the list of players to capture; the capture fight puts the slave in this factory.
	/// </summary>
	public virtual void GrabSlave(int factoryIndex){
		clickedGrabFactoryIndex = factoryIndex;
		selectMessage.mySelectMessage.mySelection(factoryIndex);
	}
	
	public virtual IEnumerator BlackmailSlave(int factoryIndex){
		return SlaveOperate("occupy/blackmail/", factoryIndex);
	}
	
	public virtual void BleedWhiteSlave(int factoryIndex){
		StartCoroutine(SlaveOperate("occupy/bleed_white/", factoryIndex));
	}
	
	public virtual void ReleaseSlave(int factoryIndex){
		StartCoroutine(SlaveOperate("occupy/release/", factoryIndex));
	}
	
	/// <summary>
	/// Hides the factory's operate buttons.
	/// </summary>
	public virtual void Matte(int factoryIndex){
		operateButtons[factoryIndex].SetActive(false);
	}
	
	/// <summary>
	/// The reply carries what the slave yields (money, gems, ...), which the transformer applies,
	/// and the factories as they are now.
	/// </summary>
	public virtual IEnumerator SlaveOperate(string address, int factoryIndex){
		WWWForm form = new WWWForm();
		form.AddField("index", factoryIndex);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData(address, form, resultHash, true));
		if(resultHash.isValid)	ShowFactories(resultHash.hash["slaves"] as Hashtable);
	}
}
