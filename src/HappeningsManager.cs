/*
 * Shows event tabs listed in the comma-separated actv_list and loads the selected event's prefab.
 * Static fields hold event data set elsewhere, and activeTimerDic maps a tab name to its
 * ActiveTimer. A name without a timer counts as active. Start matches the listed names against
 * children of texGameObjectFather and enables and lays out the active ones in list order. It then
 * loads and highlights the first shown tab, or the one named by
 * NGUITapAndGoToAnotherScene.sceneKeyCode. Awake hides the shared header and OnDestroy shows it
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HappeningsManager : MonoBehaviour {
	public static HappeningsManager singleTon;
	
	public static string acc_consume_time;
	public static Hashtable consume_award;
	public static Hashtable consume_actv;
	public static Hashtable recharge_award;
	public static Hashtable recharge_actv;
	public static string actv_list;
	public static Dictionary<string, ActiveTimer> activeTimerDic = new Dictionary<string, ActiveTimer>();
	
	public List<GameObject> topTextureGameObject = new List<GameObject>();
	public Transform prefabParentGameObject;
	public int itemSelectNum = 0;
	public Transform texGameObjectFather;
	
	public string[] consumeDayTime;
	
	public float offset;

	public Transform anchor;
	
	public void Awake () {
		if(!singleTon)
			singleTon = this;
		else
			Destroy(gameObject);
			
		StaticUIManager.singleTon.SetHeadActive(false);
	}

	public string[] tempStr;

	// Use this for initialization
	public void Start () {
		if(!string.IsNullOrEmpty(actv_list)){
			tempStr = actv_list.Split(new char[]{','});
			string firstNameStr = null;
			Dictionary<string, GameObject> dic = new Dictionary<string, GameObject>();
			// If children share a name, the last one found wins.
			foreach(Transform tf in texGameObjectFather)
			{
				dic[tf.name] = tf.gameObject;
			}
			
			for (int i = 0; i < tempStr.Length; i++)
			{
				if (dic.ContainsKey(tempStr[i]) && CheckActiveEnable(tempStr[i]))
				{
					topTextureGameObject.Add(dic[tempStr[i]]);
					dic[tempStr[i]].SetActive(true);
					
					dic[tempStr[i]].SendMessage("Display",true,SendMessageOptions.DontRequireReceiver);
					// Places tabs left to right: the nth shown tab sits at the anchor plus offset
					// times (n-1), e.g. an offset of 120 puts the third tab 240 to the right.
					dic[tempStr[i]].transform.localPosition = anchor.localPosition + Vector3.right * offset * (topTextureGameObject.Count - 1);
					if (topTextureGameObject.Count == 1)firstNameStr = tempStr[i];
					// A shown tab that matches the scene key overrides the first-tab choice.
					if (NGUITapAndGoToAnotherScene.sceneKeyCode == tempStr[i]) firstNameStr = tempStr[i];
				}
			}
			if (firstNameStr != null) StartCoroutine(SelcetLoadPrefab(firstNameStr));
			TextureLight(firstNameStr);
		}
	}
	
	// Update is called once per frame
	public void Update () {}
	
	public IEnumerator SelcetLoadPrefab(string nameStr){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		foreach(Transform child in prefabParentGameObject){
			Destroy(child.gameObject);
		}
		// Waits one frame so the old children are destroyed before the new prefab is parented.
		yield return null;
		GameObject inScreenPrefab = Instantiate(Resources.Load("Happenings/"+nameStr, typeof(GameObject))) as GameObject;
		inScreenPrefab.SetActive(true);
		inScreenPrefab.gameObject.transform.parent = prefabParentGameObject;
		yield return null;
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
	}
	
	public void TextureLight(string name){
		for (int i = 0; i < topTextureGameObject.Count; i++)
			topTextureGameObject[i].SendMessage("Display",name == topTextureGameObject[i].name, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnDestroy () {
		StaticUIManager.singleTon.SetHeadActive(true);
	}
	
	public static void AddActiveTimerItem(string key, string data)
	{
		ActiveTimer timer = new ActiveTimer();
		timer.Init(data);
		
		activeTimerDic[key] = timer;
	}
	
	public static bool CheckActiveEnable(string key)
	{
		return activeTimerDic.ContainsKey(key) ? activeTimerDic[key].IsEnable() : true;
	}
	
}
