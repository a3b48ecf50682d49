/*
 * Holds one chat line and its sender's name for the scrolling chat.
 */
using UnityEngine;

[System.Serializable]
public class HeadWordTextData
{
	public string myname;
	public string myStr;
	
	
 	 	
	public virtual void Inti (string Str,string name){
		myname = name;
 	 	
		myStr = Str;
	}
	
	
}
