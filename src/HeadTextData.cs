/*
 * Holds one scrolling announcement parsed from a server hashtable and builds its display text,
 * either a system message or a localized template filled with a player name and an item.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HeadTextData
{
	public string type;
	public string name;
	public string myStr;
	public EquipInstance item;
	
	
	[System.NonSerialized]
	public static string tempStr;
	
 	 	
	public virtual void Inti (Hashtable data){
		type = data["type"]as string;
		
		if(type=="sys")myStr = data["msg"]as string;
		else
			if(type=="evo" || !string.IsNullOrEmpty("part")){
			// Any exception while reading the nickname or item turns the entry into an empty
			// system message instead of failing.
			try {
				item = new EquipInstance();
				name = (data["msg"]as Hashtable)["nickname"] as string;
				item.IntiDataFromWeb ("display", (data["msg"]as Hashtable)["part"] as Hashtable);
			} catch (System.Exception)
			{type="sys";myStr = string.Empty;
 	 				
				Debug.Log ("跑马灯信息错误");
			}
		}
	}
	
	
	
	
	public virtual string GetFinalText (){
			
		
		
		if (string.IsNullOrEmpty(type))tempStr= LocLang.GetLocString("HeadText_Default");
		else
			if(type=="sys")tempStr= myStr;
		else{
			// The template key is "HeadText_" plus the type, so "evo" reads "HeadText_evo"; {name}
			// and {part} are then replaced.
			tempStr = LocLang.GetLocString("HeadText_"+type);
			tempStr = tempStr.Replace ("{name}",name);
			tempStr = tempStr.Replace ("{part}",item.RefleshNguiColorName());
		}
		return tempStr;
	}
}
