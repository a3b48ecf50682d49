/*
 * Offers three tiers (0 elementary, 1 intermediate, 2 advanced): it highlights the chosen square
 * and writes that tier's per-use cost from PlayerData.equipEnhanceData into a label. Start selects
 * tier 0. An index outside 0 to 2 updates myindex but leaves the sprites and label unchanged.
 */
using UnityEngine;
using System.Collections;

public class SophisticatedArms : MonoBehaviour
{
    public static SophisticatedArms singleTon; 
	public UILabel mylabel;
	public UISprite[] myTexture;
    public int myindex;

	public void Awake ()
	{
        singleTon = this;
    }
    
	public void Start ()
	{
        ReportItem(0);
	}
	
	public void ReportItem(int index)
    {
        myindex = index;
      if(index ==0)
      {
          myTexture[0].spriteName = "square-chosen";
	      myTexture[1].spriteName = "square";
	      myTexture[2].spriteName = "square";
          ReadInfo("elementary");
      }
      else if(index ==1)
      {
          myTexture[0].spriteName = "square";
	      myTexture[1].spriteName = "square-chosen";
	      myTexture[2].spriteName = "square";
          ReadInfo("intermediate");
      }
      else if(index ==2)
      {
          myTexture[0].spriteName = "square";
	      myTexture[1].spriteName = "square";
	      myTexture[2].spriteName = "square-chosen";
          ReadInfo("advanced");
      }
    }
	
	public void ReadInfo(string name)
	{
		// Each tier table needs "gem", "money" and "props" entries, and gem and money must parse
		// as integers or int.Parse throws. prop keeps only the text after the last comma, so
		// "a,b,5" becomes "5". The label shows the gem cost when nonzero, else the money cost,
		// else only prop.
		string Diamond = (PlayerData.singleTon.equipEnhanceData[name] as Hashtable)["gem"] as string;
		string Gold = (PlayerData.singleTon.equipEnhanceData[name] as Hashtable)["money"] as string; 	
		string prop = (PlayerData.singleTon.equipEnhanceData[name] as Hashtable)["props"] as string;		
		prop = prop.Substring(prop.LastIndexOf(",") + 1);	
		
		if(int.Parse(Diamond) != 0)
			mylabel.text = LocLang.GetLocString("Add_Dou_Singleconsumption") + "  鉄 " + prop +  "  鑚 " + Diamond;
		else if(int.Parse(Gold) != 0)
			mylabel.text = LocLang.GetLocString("Add_Dou_Singleconsumption") + "  鉄 " + prop +  "  銭 " + Gold;
		else if(int.Parse(Gold) == 0 && int.Parse(Diamond) == 0)
			mylabel.text = LocLang.GetLocString("Add_Dou_Singleconsumption") + "  鉄 " + prop;
		
	}
}
