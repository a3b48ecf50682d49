/*
 * A persistent singleton that gets the lucky-draw list from the service and makes sure each
 * entry's PNG image is stored locally. Its static counters report progress. The Inti coroutine
 * repeats the list request until it succeeds and turns each hashtable under "luckydraws" into a
 * GachaItem. It then walks those items and downloads the images that are missing or too small.
 * downloadFinish marks the end of that work and is cleared whenever a scene loads. IntiPlayerShop
 * separately rebuilds the player shop list from a hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class GachaManager : MonoBehaviour
{
	public static GachaManager singleTon;

	public static bool downloadFinish;
	public static int totalDownloads;
	public static int curDownload;
	public List<GachaItem> myItems = new List<GachaItem>();
	public List<PlayerShopItem> playerItems = new List<PlayerShopItem>();
	public string[] downloadUrls;
	private int i;
	private int retry;
	
	/// <summary>
	/// Keeps the first instance across scene loads and destroys any later duplicate.
	/// </summary>
	public  void Awake (){
		if(!singleTon)
		{
			singleTon=this;
			
			DontDestroyOnLoad(gameObject);
		}
		else if (singleTon!= this)
			Destroy(gameObject );
	}
	
	public void OnLevelWasLoaded (){
		downloadFinish=false;
	}
	

 	 	
	public IEnumerator Inti (){
		// In the Windows editor, the first run skips all downloading and only records that the
		// first run has happened.
		if(Application.platform==RuntimePlatform.WindowsEditor && PlayerPrefs.GetInt("notFirstTime",0) ==0)
		{
			PlayerPrefs.SetInt("notFirstTime",1);
			downloadFinish=true;
			yield break;
		}

		//download is not finish
		downloadFinish = false;

		totalDownloads = 0;
		curDownload = 0;
		myItems.Clear();
		
		int phase =0;
		
		// phase leaves 0 only after a response without an error, so a failing request is repeated
		// with no limit.
		while (phase==0){
			WWW w = new WWW ( GlobalOption.serviceAd + "sys/luckydraw_list/"  );
			yield return w;
				if(string.IsNullOrEmpty(w.error)){
					phase=1;
				 	Hashtable rawHash = new Hashtable();
				 	rawHash = JSON.ParseJSON ( w.text );	
					if(rawHash.ContainsKey("luckydraws")){
						UnityScript.Lang.Array rawArray = rawHash["luckydraws"] as UnityScript.Lang.Array;
						for(i=0;i< rawArray.length;i++){
						if(rawArray[i] is Hashtable){
							GachaItem newItem = new GachaItem();
							newItem.Inti((rawArray[i] as Hashtable));
							myItems.Add(newItem);							
							}
						}		

					}
					// With no "luckydraws" key the count stays 0, and the image loop below is
					// skipped.
					totalDownloads= myItems.Count;
				}//End no error
			}//end error while
		
		while (curDownload <totalDownloads){
			//download from sever
			if(PopupAssHole.curAH)PopupAssHole.curAH.textLabel.text="下载素材"+(curDownload+1)+"/"+totalDownloads;
			
			long filesize = GetSetFiles.GetFileSize (myItems[curDownload].myID+".png");
			// A stored file of 1024 bytes or less is downloaded again; larger files count as
			// present and are skipped.
			if(filesize<=1024){
				WWW www = new WWW (GlobalOption.serviceSecAd+"static/resource/"+myItems[curDownload].myID+".png");
				yield return www;
				if(string.IsNullOrEmpty (www.error)){
					if(GetSetFiles.SetImage(myItems[curDownload].myID+".png",www.texture)){
						curDownload=curDownload+1;
						retry=0;
					}
					else//can not save file
					{
 	 						
						// A failed save shows an error and then sets curDownload to the total,
						// which ends the whole loop.
						PopupManager.SetCallBack(null,string.Empty);
						PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("GachaManager_DownloadFail"),"OK");
						//exit quickly
 	 						
						curDownload=totalDownloads;
					}

				}
				else{//load fail, retry
					Debug.Log(www.error);
					Debug.Log(GlobalOption.serviceSecAd+"static/resource/"+myItems[curDownload].myID+".png");
					retry=retry+1;
					// A network error is retried on the same item; the third failure in a row
					// skips it, so retry goes 1, 2, 3 and then moves on.
					if(retry>=3){
						curDownload=curDownload+1;
						retry=0;	
					}
				}
			}
			else{
				curDownload++;
				retry=0;
			}
			
			
			
		}


		downloadFinish = true;

	}
	
	public void IntiPlayerShop (Hashtable hash){
		playerItems.Clear ();
		
		if(hash.Keys.Count>0){
			foreach (DictionaryEntry de in hash){
				if(Boo.Lang.Runtime.RuntimeServices.ToBool(de.Key)){
					PlayerShopItem newItem = new PlayerShopItem();
					newItem.Inti((de.Key as string),(de.Value as Hashtable));	
					playerItems.Add(newItem);
				}
			}
		}
	}	
	
	public void Quit (string str){
		Application.Quit();
	}
	
	public void Main (){}
}
