/*
 * Every frame, writes the commanded cost of the player's units against the current IP limit, the
 * battle rank, or both into a TextMesh, as chosen by the two flags. A cost above the limit shows
 * in red rich text, and a cost equal to it counts as within.
 */
using UnityEngine;

[System.Serializable()]
public class IpCostDisplayer : MonoBehaviour
{

	public TextMesh myTextMesh;
	public bool displayIpCost = true;
	public bool displayBattleRank = false;
	
	// Update is called once per frame
	void Update ()
	{
		int i = PlayerData.singleTon.CountUnitsCost();
		int j = PlayerData.singleTon.GetCurIp();
		
		
		if (displayIpCost && displayBattleRank)
		{
			myTextMesh.text = LocLang.GetLocString("SelectablePartDisplay_Commanded");
			
			if (i<=j)			
				myTextMesh.text += string.Empty+i + "/" + j;
			else
				myTextMesh.text += "<color=#ff0000ff>" + i + "</color>/" + j;
			
			myTextMesh.text += "   " + LocLang.GetLocString("yao_zdl");
			myTextMesh.text += PlayerData.singleTon.CountBattleRank ();
		}
		else if (displayBattleRank)
		{
			myTextMesh.text = LocLang.GetLocString("yao_zdl");
			myTextMesh.text += PlayerData.singleTon.CountBattleRank ();
		}
		else
		{
			// This branch runs whenever displayBattleRank is false, whatever displayIpCost holds,
			// so clearing both flags still shows the cost.
			myTextMesh.text = LocLang.GetLocString ("SelectablePartDisplay_Commanded");
			
			if (i<=j)			
				myTextMesh.text += string.Empty+i + "/" + j;
			else
				myTextMesh.text += "<color=#ff0000ff>" + i + "</color>/" + j;
		}
	
	}
	
	
}
