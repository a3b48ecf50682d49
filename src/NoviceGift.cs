/*
 * Runs the novice gift window as one shared instance: Awake keeps the first instance across scene
 * loads and destroys any later one. OpenNoviceGiftWindow shows the camera and runs
 * GetNoviceGiftInfo, which fetches each day's reward table into InfoList. It then calls
 * ReceiveButton to pick a day and ShowSevenIcon to fill the overview icons. GiftDaySelect buttons
 * and ReceiveButton both call ShowThreeIcon, which stores the chosen day that ReceiveGift later
 * sends. novice_gift_status is indexed by day minus one; this class only writes it in ReceiveGift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class GiftDaySelect : MonoBehaviour
{
	public int days;
		
	public void OnClick ()
	{
		StartCoroutine(NoviceGift.singleTon.ShowThreeIcon(days));
	}
}

[System.Serializable]
public class NoviceGift : MonoBehaviour
{
	public static NoviceGift singleTon;
	public GameObject myCamera;

	/// <summary>
	/// Static, so every instance shares it; it must hold at least as many entries as the highest
	/// day shown, or the indexing below fails.
	/// </summary>
	public static UnityScript.Lang.Array novice_gift_status;
	public int recevieGiftDays;

	public UISprite buttonBG;
	public UILabel buttonLabel;
	/// <summary>
	/// This is static and stays false after a successful fetch, so later openings reuse InfoList
	/// without asking again. A failed fetch sets it back to true so the next opening retries.
	/// </summary>
	public static bool GetInfoList = true;
		
	public Dictionary<int, Hashtable> InfoList = new Dictionary<int, Hashtable>();
	
	public Transform[] threePoinPos;
	public Transform[] sevenPoinPos;
	
	public UILabel[] dayLabel;
	
	public void Awake ()
	{
		if(!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	public void Start ()
	{

		for (int num=0; num<dayLabel.Length; num++)
		{
			dayLabel [num].text = LocLang.GetLocString("NoviceGiftDay").Replace("{1}",(num+1).ToString());
			dayLabel [num].color = Color.gray;
		}
	}
	
	/// <summary>
	/// 获取领取奖励信息
	/// </summary>
	public IEnumerator  GetNoviceGiftInfo ()
	{
		if (GetInfoList) {

			GetInfoList = false;
			WWWForm form = new WWWForm ();
			NetDataHash resultHash = new NetDataHash ();
			
			yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("activity/novice_gift_info/", form, resultHash, true));
			if (resultHash.isValid) {
			
				foreach(DictionaryEntry de in resultHash.hash)
				{

					// Only Hashtable values are kept as day tables; any other entries in the reply
					// are skipped. Their keys must parse as integers.
					if(typeof(System.Collections.Hashtable) != de.Value.GetType()){
						continue;

					}
					
					InfoList.Add(int.Parse(de.Key.ToString()),de.Value as Hashtable);

				}
			} else {
				GetInfoList = true;
				yield break;
			}
			ReceiveButton();
			ShowSevenIcon();
		} else {
		
			ReceiveButton();
			ShowSevenIcon();
		
		}
	}
	
	/// <summary>
	/// 设置领取按钮
	/// </summary>
	public void ReceiveButton ()
	{

		// The first loop whitens every claimable day, and the second opens the first one. For
		// example, statuses 2,1,1 whiten days 2 and 3 and show day 2; with none claimable, day 1
		// is shown.
		for (int num=0; num<novice_gift_status.length; num++) {
			if (int.Parse (novice_gift_status [num].ToString ()) == 1) //状态 0，未完成，1，可领取,2，已领取
				dayLabel [num].color = Color.white;
		
		}

		for (int num=0; num<novice_gift_status.length; num++) {
			if (int.Parse (novice_gift_status [num].ToString ()) == 1) //状态 0，未完成，1，可领取,2，已领取
			{
				StartCoroutine(ShowThreeIcon(num + 1));
				return;
			}
		}

		StartCoroutine(ShowThreeIcon(1));
	
	}
	
	/// <summary>
	/// 显示七日礼品
	/// </summary>
	public void ShowSevenIcon ()
	{
		// This reads days 1 through sevenPoinPos.Length from InfoList, so each of those keys must
		// exist. Only the "tp1"/"v1" pair is used per day.
		for (int num=1; num<sevenPoinPos.Length+1; num++)
		{
			GenricIcon tmpIcon = null;
			Hashtable tempHashtable = InfoList [num];
			if (tempHashtable.Contains ("tp" + 1))
			{
				tmpIcon = GenricIcon.IntiAnIcon (sevenPoinPos [num - 1]);
				tmpIcon.IntiFromWebFormat (tempHashtable ["tp1"].ToString (),tempHashtable ["v1"].ToString (),true);
				tmpIcon.info.gameObject.transform.localScale = new Vector3 (18,18,1);
			}

		}
	}
	
	/// <summary>
	/// 清除三个点位资源
	/// </summary>
	public void ClearThreePoinDownGameObject ()
	{
		for (int num=0; num<threePoinPos.Length; num++)
		{
			foreach(Transform tf in threePoinPos[num])
			{
				Destroy (tf.gameObject);
			}
		}
	}
	
	/// <summary>
	/// 显示三个礼品
	/// </summary>
	public 	IEnumerator  ShowThreeIcon (int num)
	{
	
		// Destroy takes effect at the end of the frame, so waiting one frame lets the old icons go
		// before the new ones are created.
		ClearThreePoinDownGameObject ();
		yield return null;
		
		Hashtable tempHashtable = InfoList [num];
		// Slots 1 to 3 read "tp{i}" and "v{i}"; a day lacking a pair leaves that slot empty.
		for (int i=1; i<threePoinPos.Length+1; i++)//免费物品 1,2,3
		{
			GenricIcon tmpIcon = null;
			if (tempHashtable.Contains ("tp" + i))
			{
				tmpIcon = GenricIcon.IntiAnIcon (threePoinPos [i - 1]);
				tmpIcon.IntiFromWebFormat (tempHashtable ["tp" + i].ToString (),tempHashtable ["v" + i].ToString (),true);
				tmpIcon.info.gameObject.transform.localScale = new Vector3 (18,18,1);
			}
		}

		// ReceiveGift sends this 1-based day, so the last day viewed is the one claimed.
		recevieGiftDays = num;
		
		//受け取りボタンを設定する
		if (int.Parse (novice_gift_status [num - 1].ToString ()) == 1) //状態 0，未完成，1，可領取,2，既受け取り
		{
			buttonBG.gameObject.collider.enabled = true;
			buttonLabel.color = Color.white;
			dayLabel [num - 1].color = Color.white;
		} else {
		
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.color = Color.gray;
			dayLabel [num - 1].color = Color.gray;
		}
	
	}
	
	/// <summary>
	/// 领取礼品
	/// </summary>
	public IEnumerator  ReceiveGift ()
	{
		

		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		form.AddField ("award_days", recevieGiftDays.ToString ());

		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("activity/novice_gift_recv/", form, resultHash, true));
		if (resultHash.isValid) {
			
			// Marking the day as "2" locally makes later calls treat it as received without
			// fetching again.
			novice_gift_status [recevieGiftDays - 1] = "2";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.color = Color.gray;
			dayLabel [recevieGiftDays - 1].color = Color.gray;
		}
	
	}
	
	public void OpenNoviceGiftWindow ()
	{
		myCamera.SetActive (true);
		StartCoroutine (GetNoviceGiftInfo ());
	}

	public void CloseNoviceGiftWindow ()
	{
		myCamera.SetActive (false);
	}
}
