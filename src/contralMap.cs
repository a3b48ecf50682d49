/*
 * Drives a Unity city-map screen in which selecting a city places a popup beside it and fills its
 * labels. The level and owner come from a "city/info/" request, and the reward text comes from
 * PlayerUnionData.unionConfigCity. When the static style is not 1, the screen also lists guild and
 * user scores from "city/refresh/" and shows the war window and the sttack object. attackOnClick
 * spends battle energy and loads enemy data from "city/war/prepare/". It then plays an intro
 * animation, stores the enemy and city id in GlobalOption, and loads "MainGame".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class contralMap : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is null until an instance has started; a later instance overwrites
	/// it.
	/// </summary>
	[NonSerialized] public static contralMap contralmap;
	/// <summary>
	/// Static, so it keeps its value between scene loads; 1 selects the message layout and any
	/// other value selects the war layout.
	/// </summary>
	[NonSerialized] public static int style = 1;
	public Transform screenTargetObj;
	public GameObject[] cityObjs;
	public Transform cityMessageObj;
	public Camera camera1;
	public GameObject cityMesWindow;
	public GameObject cityWarWindow;
	public GameObject drawObj;
		


	public UILabel cityNameLable;
	public UILabel gongHuiNameLable;
	public UILabel cityLevel;
	public Transform citySummary;
	public UILabel cityMesShowLable_1;
	public UILabel cityMesShowLable_2;
	public UILabel cityMesShowLable_3;
	public UILabel newcityMesShowLable_1;
	public UILabel newcityMesShowLable_2;

	public UILabel[] citysLab;
	public UILabel[] citysLabValue;
	public UILabel[] usersLab;
	public UILabel[] usersLabValue;

	public FriendData enemyData;

	public GameObject aniObj;
	public GameObject animBj;
	public UILabel[] AninMess;

	public UISprite zuo_avatarSprite;
	public UISprite you_avatarSprite;

	/// <summary>
	/// Stays empty until CitySelect runs; attackOnClick and refershOnClick do nothing while it is
	/// empty.
	/// </summary>
	string selectCityId=string.Empty;
	/// <summary>
	/// Seconds accumulated in Update; refershOnClick needs more than 2 and then resets it to 0,
	/// which rate-limits refreshes.
	/// </summary>
	float refreshFeozenTime=0;
	
	string str2_dengJi;
	string str5;
	
	/// <summary>
	/// The three style arrays are indexed together in SelectStyle by i up to styleTexureL.Length,
	/// so styleTexure and styleWindow must be at least that long.
	/// </summary>
	public GameObject[] styleTexureL=new GameObject[3];
	public GameObject[] styleTexure=new GameObject[3];
	public GameObject[] styleWindow=new GameObject[3];
	public GameObject sttack;
	public GameObject minWindowBg;

	
	public virtual void Start ()
	{
		contralmap=this;
		
		WindowShow(style);
		animBj.SetActive(false);
		
		// Style 2 adds 20 units to the background's y scale; this happens once per Start.
		if (style==2)
		{
			Vector3 bgScale=minWindowBg.transform.localScale;
			bgScale.y+=20;
			minWindowBg.transform.localScale=bgScale;
		}
	}

	public virtual void Update ()
	{
		refreshFeozenTime+=Time.deltaTime;
	}

	/// <summary>
	/// 1 shows the message window and any other number shows the war window; exactly one of the two
	/// is active afterwards.
	/// </summary>
	public virtual void WindowShow (int num)
	{
		if (num==1)
		{
			cityMesWindow.SetActive(true);
			cityWarWindow.SetActive(false);
		}
		else
		{
			cityMesWindow.SetActive(false);
			cityWarWindow.SetActive(true);
		}

	}
	
	public virtual void CitySelect (string name)
	{

		selectCityId=name;
		if (style==1)
		{
			// Each StartCoroutine_Auto runs its coroutine synchronously up to its first yield, so
			// the popup is placed before cityMesShow runs; the labels fill in when the request
			// returns.
			StartCoroutine_Auto( minMesShow(name));
			cityMesShow(name);
		}
		else
		{
			StartCoroutine_Auto(minMesShow(name));
			StartCoroutine_Auto(cityWarMesShow(name));
			cityMesShow (name);
		}
	}
	
	public virtual IEnumerator minMesShow (string  name)
	{
		// The loop does not break, so if two city objects share the name, the last one decides the
		// popup position.
		for (int i=0;i<cityObjs.Length;i++)
		{
			if (cityObjs[i].name==name)
			{
				
				Vector3 screenPos =camera1.WorldToScreenPoint(cityObjs[i].transform.position);
				Vector3 Pos3 =camera1.WorldToScreenPoint(screenTargetObj.position);
				
				Vector3 mesPos=cityMessageObj.localPosition;
				// The popup goes to the side facing the screen centre: a city left of the middle
				// gets the popup 120 local units to its right. For example, on a 1280-pixel
				// screen, a city at screen x 300 with local x 100 gives a popup at x 220.
				if (screenPos.x<camera1.pixelWidth/2)
				{
					mesPos.x=cityObjs[i].transform.localPosition.x+120;
				}
				else
				{
					mesPos.x=cityObjs[i].transform.localPosition.x-120;
				}
				cityMessageObj.localPosition=mesPos;
				
				mesPos=cityMessageObj.localPosition;
				// Screen y grows upward, so a city in the upper half gets the popup 50 units below
				// it, and a city in the lower half gets it 50 units above.
				if (screenPos.y>camera1.pixelHeight/2)
				{
					mesPos.y=cityObjs[i].transform.localPosition.y-50;
				}
				else
				{
					mesPos.y=cityObjs[i].transform.localPosition.y+50;
				}
				cityMessageObj.localPosition=mesPos;
				
			}
		}

		String str1 = LocLang.GetLocString("CityName_" + name);

		WWWForm form=new WWWForm();
		NetDataHash resultHash = new NetDataHash();

		// The response is keyed by city name; element 0 of the entry is shown as the owner label
		// and element 1 gets a "LV" prefix, so an entry of ["", "3"] shows "LV3" with the
		// localized unoccupied text.
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("city/info/", form, resultHash, true));
		if (resultHash.isValid)
		{
			string tempstr=((UnityScript.Lang.Array)resultHash.hash[name])[0] as string;
			
			if (tempstr!=string.Empty)
			{
				str2_dengJi = "LV"+(((UnityScript.Lang.Array)resultHash.hash[name])[1] as string);
				str5 = ((UnityScript.Lang.Array)resultHash.hash[name])[0] as string;
			}
			else
			{
				str2_dengJi = "LV"+(((UnityScript.Lang.Array)resultHash.hash[name])[1] as string);
				str5 = LocLang.GetLocString("yao_chengShiWeiZhanLing");
				
			}
		}
		
		// If the request is invalid, str2_dengJi and str5 keep the previous selection's values, or
		// null on the first selection.
		if (style==1)
		{
			cityLevel.text= str2_dengJi;
			cityNameLable.text=str1;
			gongHuiNameLable.text=str5;
			sttack.SetActive(false);
		}
		else
		{
			cityLevel.text= str2_dengJi;
			cityNameLable.text=str1;
			gongHuiNameLable.text=str5;
			sttack.SetActive(true);
		}
	}
	
	public virtual void cityMesShow(string name)
	{
		// str2 stays null if awd_type matches none of the three types; C# concatenation treats
		// null as empty, so the text then starts with a newline.
		string str2=null;
		
		newcityMesShowLable_1.text=LocLang.GetLocString("yao_zhanlingJL");
		
		cityMesShowLable_1.text=((Hashtable)PlayerUnionData.unionConfigCity[name])["name"]+LocLang.GetLocString("yao_zhanlingJL");
		
		if (object.Equals(((Hashtable)PlayerUnionData.unionConfigCity[name])["awd_type"], "money"))
		{
			str2=LocLang.GetLocString("yao_zhanLingMS1").Replace("{1}",(string)((Hashtable)PlayerUnionData.unionConfigCity[name])["awd"]);
			cityMesShowLable_2.text=LocLang.GetLocString("yao_zhanLingMS1").Replace("{1}",(string)((Hashtable)PlayerUnionData.unionConfigCity[name])["awd"]);
		}
		else if (object.Equals(((Hashtable)PlayerUnionData.unionConfigCity[name])["awd_type"], "gem"))
		{
			str2=LocLang.GetLocString("yao_zhanLingMS2").Replace("{1}",(string)((Hashtable)PlayerUnionData.unionConfigCity[name])["awd"]);
			cityMesShowLable_2.text=LocLang.GetLocString("yao_zhanLingMS2").Replace("{1}",(string)((Hashtable)PlayerUnionData.unionConfigCity[name])["awd"]);
		}
		else if (object.Equals(((Hashtable)PlayerUnionData.unionConfigCity[name])["awd_type"], "badge"))
		{
			str2=LocLang.GetLocString("yao_zhanLingMS3").Replace("{1}",(string)((Hashtable)PlayerUnionData.unionConfigCity[name])["awd"]);
			cityMesShowLable_2.text=LocLang.GetLocString("yao_zhanLingMS3").Replace("{1}",(string)((Hashtable)PlayerUnionData.unionConfigCity[name])["awd"]);
		}
		
		// The first character of "earning" picks the second line, so earning must be a non-empty
		// string. "s" fills both placeholders with the remainder as is, while "t" and "c" parse
		// the remainder and multiply it by 100, so "t0.5" shows 50.
		if ((((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"] as string).Substring(0, 1)=="s")
		{
			str2 = str2 +"\n"+LocLang.GetLocString("yao_zhanLingMS4").Replace("{1}",
			((String)((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"]).Substring(1)).Replace("{2}",
			((String)((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"]).Substring(1));
			cityMesShowLable_3.text=LocLang.GetLocString("yao_zhanLingMS4").Replace("{1}",
			((String)((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"]).Substring(1)).Replace("{2}",
			((String)((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"]).Substring(1));
		}
		else if ((((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"] as string).Substring(0, 1)=="t")
		{
			float tempVa_5 = float.Parse ((((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"] as string).Substring(1)) * 100;

			str2 = str2 +"\n"+LocLang.GetLocString("yao_zhanLingMS5").Replace("{1}",tempVa_5.ToString());
			cityMesShowLable_3.text=LocLang.GetLocString("yao_zhanLingMS5").Replace("{1}",tempVa_5.ToString());
		}
		else if ((((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"] as string).Substring(0, 1)=="c")
		{
			float tempVa_6 = float.Parse ((((Hashtable)PlayerUnionData.unionConfigCity[name])["earning"] as string).Substring(1)) * 100;

			
			str2 = str2 +"\n"+LocLang.GetLocString("yao_zhanLingMS6").Replace("{1}",tempVa_6.ToString());
			cityMesShowLable_3.text=LocLang.GetLocString("yao_zhanLingMS6").Replace("{1}",tempVa_6.ToString());
		}
		

			
		newcityMesShowLable_2.text=str2;
		// The rendered label height is relativeSize.y times scale.y; sttack is placed 15 units
		// below the label's bottom. For example, label y -40 with height 60 gives -115.
		float tempValuefef=(newcityMesShowLable_2.transform.localPosition.y - 15 - newcityMesShowLable_2.relativeSize.y*newcityMesShowLable_2.transform.localScale.y);
		Vector3 bang= sttack.transform.localPosition;
		bang.y = tempValuefef;
		sttack.transform.localPosition=bang;
			
		// The summary background grows with the text: a base of 130 plus the label height, so a
		// height of 60 gives a y scale of 190.
		float tempValuefev = 130 + newcityMesShowLable_2.relativeSize.y*newcityMesShowLable_2.transform.localScale.y;

		Vector3 vector3 = citySummary.localScale;	
		vector3.y=tempValuefev;
		citySummary.localScale=vector3;

		
	}
	public virtual IEnumerator cityWarMesShow(string name)
	{
		
		// All four arrays are cleared up to citysLab.Length, so the user arrays must be at least
		// that long; single spaces are written instead of empty strings.
		for (int i=0;i<citysLab.Length;i++)
		{
			
			citysLab[i].text=" ";citysLabValue[i].text=" ";usersLab[i].text=" ";usersLabValue[i].text=" ";
		}
		 
		WWWForm form=new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		form.AddField("cid", name);

		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("city/refresh/", form, resultHash, true));
		if (resultHash.isValid)
		{
			if ((resultHash.hash["guilds"] as UnityScript.Lang.Array).length<1)
			{
				for (int j=0;j<citysLab.Length;j++)
				{
					citysLab[j].text=" ";citysLabValue[j].text=" ";
				}
			}
			else
			{
				// Row j is filled from guild entry j as [name, value], so the response must not
				// list more guilds than there are labels.
				for (int j=0;j<(resultHash.hash["guilds"] as UnityScript.Lang.Array).length;j++)
				{
					if (object.Equals(PlayerUnionData.singleTon.playerUnionName, ((resultHash.hash["guilds"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[0]))
					{
						citysLab[j].text=(((resultHash.hash["guilds"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[0] as string);
						// Parsing and reprinting normalises the number, for example "12.50"
						// becomes "12.5".
						citysLabValue[j].text=float.Parse(((resultHash.hash["guilds"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[1] as string).ToString();
					}
					else
					{
						citysLab[j].text=(((resultHash.hash["guilds"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[0] as string);
						citysLabValue[j].text=float.Parse(((resultHash.hash["guilds"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[1] as string).ToString();
					}
				}
			}

			if ((resultHash.hash["users"] as UnityScript.Lang.Array).length<1)
			{
				for (int j=0;j<citysLab.Length;j++)
				{
					usersLab[j].text=" ";usersLabValue[j].text=" ";
				}
			}
			else
			{
				for (int j=0;j<(resultHash.hash["users"] as UnityScript.Lang.Array).length;j++)
				{
					if (object.Equals(PlayerData.singleTon.playerName, ((resultHash.hash["users"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[0]))
					{
						usersLab[j].text= ((resultHash.hash["users"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[0] as string;
						usersLabValue[j].text= float.Parse(((resultHash.hash["users"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[1] as string).ToString()+LocLang.GetLocString("yao_sheng");
					}
					else
					{
						usersLab[j].text= ((resultHash.hash["users"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[0] as string;
						// The branches differ only in that rows for other players get "[-]"
						// inserted before the suffix.
						usersLabValue[j].text= float.Parse(((resultHash.hash["users"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array)[1] as string).ToString()+"[-]"+LocLang.GetLocString("yao_sheng");
					}
				}
			}
		}
	}

	public virtual IEnumerator attackOnClick ()
	{
		// Because of && short-circuiting, energy is requested only when a city is selected; if
		// AddOrConsumeBattleEnergy returns false, nothing else happens.
		if (selectCityId !=string.Empty &&  PlayerData.singleTon.AddOrConsumeBattleEnergy(-2))
		{
			WWWForm form=new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("city/war/prepare/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// The enemy's profile is imported first and then its tanks and formation are set
				// from the "enemy" table; AninMess needs at least six labels, filled below.
				enemyData.ImportFriendDataNew ("meow", resultHash.hash["infos"] as Hashtable);
				enemyData.SetBattleData ((resultHash.hash["enemy"] as Hashtable)["tanks"] as Hashtable, (resultHash.hash["enemy"] as Hashtable)["formation"] as string, resultHash.hash["enemy"] as Hashtable);					
				
				AninMess[0].text= PlayerData.singleTon.playerName;
				AninMess[1].text= LocLang.GetLocString("yao_level")+"  "+PlayerData.singleTon.playerLevel.ToString();
				AninMess[2].text= LocLang.GetLocString("yao_zdl")+"  "+PlayerData.singleTon.CountBattleRank();

                // Avatar indices are zero-based, while sprite names are "0" followed by the index
                // plus 1, so avatar 2 becomes "03".
                zuo_avatarSprite.spriteName = "0"+(PlayerData.singleTon.playerAvatar+1);


				AninMess[3].text= (resultHash.hash["infos"] as Hashtable)["nickname"] as string;
				AninMess[4].text= LocLang.GetLocString("yao_level")+"  "+(resultHash.hash["infos"] as Hashtable)["level"];
				AninMess[5].text= LocLang.GetLocString("yao_zdl")+"  "+(resultHash.hash["infos"] as Hashtable)["all_power"];

                you_avatarSprite.spriteName = "0" + (int.Parse((resultHash.hash["infos"] as Hashtable)["element"] as string) + 1);

				animBj.SetActive(true);
				aniObj.animation.Play();
				// The one-second wait lets the intro animation play before GlobalOption is set and
				// the scene load starts.
				yield return new WaitForSeconds(1f);
				
				GlobalOption.gameMode = 40;
				GlobalOption.selectedFriend = enemyData;
				GlobalOption.setup1 = selectCityId;
				
				StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			}
		}
	}

	
	public virtual void refershOnClick ()
	{
		// Starts a new cityWarMesShow for the selected city at most once per two seconds.
		if (selectCityId!=string.Empty && refreshFeozenTime>2)
		{
			refreshFeozenTime=0;
			StartCoroutine_Auto(cityWarMesShow(selectCityId));
		}
	}
	
	
	
	public virtual void LateUpdate ()
	{
		// Keeps drawObj inside a window that shrinks as screenTargetObj moves off centre: x stays
		// within ±(500 − |target x|), so a target x of 100 gives [-400, 400].
		float tempValue_2=Mathf.Clamp(drawObj.transform.localPosition.x,
		                              -(500-Mathf.Abs(screenTargetObj.localPosition.x)),
		                              500-Mathf.Abs(screenTargetObj.localPosition.x));
		Vector3 drawPos=drawObj.transform.localPosition;
		drawPos.x=tempValue_2;
		drawObj.transform.localPosition=drawPos;
		
		// The y range is asymmetric: with a target y of 50, the bounds are -355 and 600.
		float tempValue_3=Mathf.Clamp(drawObj.transform.localPosition.y,
		                              -(405-Mathf.Abs(screenTargetObj.localPosition.y)),
		                              400-Mathf.Abs(screenTargetObj.localPosition.y)+250);
		drawPos=drawObj.transform.localPosition;
		drawPos.y=tempValue_3;
		drawObj.transform.localPosition=drawPos;
		
		
	}

	public virtual void SelectStyle (int num)
	{
		// The index equal to num gets its texture and window shown and its "L" texture hidden,
		// while all others get the reverse; a num outside the range deselects everything.
		for (int i=0;i<styleTexureL.Length;i++)
		{
			if (i==num)
			{
				styleTexure[i].SetActive(true);
				styleTexureL[i].SetActive(false);
				styleWindow[i].SetActive(true);
			}
			else
			{
				styleTexure[i].SetActive(false);
				styleTexureL[i].SetActive(true);
				styleWindow[i].SetActive(false);
			}
		}
	}

	public virtual void Main(){}


}
