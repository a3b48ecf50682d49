/*
 * Forwards a click to ChatManager.OpenChat with the inspector-set chatType.
 */
using UnityEngine;
[System.Serializable]
public class  ChatButton: MonoBehaviour {
   
   public  int chatType ;
	
	
	 public  void  OnClick () {
        ChatManager.OpenChat(chatType);
	}
};
