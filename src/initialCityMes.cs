/*
 * Fills the city selection screen from a server reply. Start runs as a coroutine that waits for
 * the "city/info/" request and then walks cityStr. For each city key it shows the owning union, a
 * name and a picture. The owner is shown in green if it is the player's union and in yellow
 * otherwise, and a city missing from the reply is shown as unoccupied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class  initialCityMes : MonoBehaviour
{
	/// <summary>
	/// Parallel arrays indexed by the cityStr position, so each needs at least cityStr.Length
	/// entries, and cityPic needs four once the player's union owns a city.
	/// </summary>
	public UILabel[] cityLabel;//显示于市政府选择界面中央
	public string[] cityStr;
	public Texture[] cityPic;
	public UITexture[] cityPicObj;
	public UILabel[] cityGongHui;//显示城市当前归属联盟
	
	   
	    public IEnumerator Start () {
	    
	
	//----------------------向服务器请求城市地图状态信息----------------------
		WWWForm form=new WWWForm();
    	NetDataHash resultHash=new NetDataHash();
		// The yield holds the loop until SendData has filled resultHash; the form carries no
		// fields.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("city/info/",form,resultHash,true));
		// If the reply is invalid, every label and picture keeps its prior state.
		if(resultHash.isValid){ for(int i=0;i<cityStr.Length;i++){
							if(resultHash.hash.Contains(cityStr[i])){
							// A city's value is an array whose first element is the owning union
							// name; object.Equals compares strings by value.
							if(object.Equals((resultHash.hash[cityStr[i]] as UnityScript.Lang.Array)[0], PlayerUnionData.singleTon.playerUnionName))//如果该城市属于玩家联盟
								{
									// The [00ff00] prefix is NGUI color markup that turns the
									// owner text green.
									cityGongHui[i].text = "[00ff00]"+(resultHash.hash[cityStr[i]] as UnityScript.Lang.Array)[0];
									cityLabel[i].text =	LocLang.GetLocString("CityName_" + cityStr[i]);//显示于市政府选择界面中央，根据城市编号来
									cityPicObj[i].material.mainTexture =  cityPic[3];//目前默认的是荆州
									cityPicObj[i].enabled=false;
									cityPicObj[i].enabled=true;
									Vector3 pos=cityGongHui[i].transform.localPosition;
									// Only cities owned by the player's union get their owner
									// label moved to y=25.
									pos.y=25;
									cityGongHui[i].transform.localPosition=pos;
								}
								else
								{ 
									cityGongHui[i].text = "[ffff00]"+(resultHash.hash[cityStr[i]] as UnityScript.Lang.Array)[0];
									cityLabel[i].text =	LocLang.GetLocString("CityName_" + cityStr[i]);//显示于市政府选择界面中央，根据城市编号来
								    // The key's second character picks the picture, so '2' gives
								    // cityPic[1], while any other character leaves the texture as
								    // it was.
								    if(cityStr[i].Substring(1,1) == "1")
								    	cityPicObj[i].material.mainTexture =  cityPic[0];
								    else if(cityStr[i].Substring(1,1) == "2")
								    	cityPicObj[i].material.mainTexture =  cityPic[1];
								    else if(cityStr[i].Substring(1,1) == "3")
								    	cityPicObj[i].material.mainTexture =  cityPic[2];
								}
							}
							else
							{
								// A key missing from the reply means no union holds the city.
								cityGongHui[i].text = "[ffff00]"+LocLang.GetLocString("yao_chengShiWeiZhanLing");
								cityLabel[i].text = (string)(PlayerUnionData.unionConfigCity[cityStr[i]] as Hashtable)["name"];
								if(cityStr[i].Substring(1,1) == "1")
								    cityPicObj[i].material.mainTexture =  cityPic[0];
								else if(cityStr[i].Substring(1,1) == "2")
								    cityPicObj[i].material.mainTexture =  cityPic[1];
								else if(cityStr[i].Substring(1,1) == "3")
								    cityPicObj[i].material.mainTexture =  cityPic[2];
							}
						}
						 
						
						}
						
									
	
	
	//----------------------向服务器请求城市地图状态信息----------------------
	}
}
