/*
 * Shows a generic popup with a title, body text and four buttons, all filled from one
 * "<meow>"-separated string, and forwards the first button tap to the PopupManager. Reflesh
 * assigns the labels, then shifts the title, buttons and window height according to the body
 * label's height. When the title is empty, it closes the gap further. ChangeTitle and ChangeInfo
 * only replace label text and do not redo this layout.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupFourButtons : MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel but1Label;
	public UILabel but2Label;
	public UILabel but3Label;
	public UILabel but4Label;
	public Transform windowTF;

	public virtual    void ButtonTap(string text)
	{
		// messageSent lets only the first tap through to the manager.
		if (messageSent) {
			return;
		}
		messageSent = true;
		manager.ButtonTap(text);
	}

	public virtual    void Reflesh(string text)
	{
		// Parts map in order to the title, the body and buttons 1 to 4, and missing parts become
		// empty; e.g. "Hi<meow>Sure?<meow>Yes<meow>No" leaves buttons 3 and 4 blank.
		string[] splitedTexts = System.Text.RegularExpressions.Regex.Split(text,"<meow>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		if (splitedTexts.Length>0)
		{
			titleLabel.text=splitedTexts[0];
		}
		else
		{
			titleLabel.text = string.Empty;	
		}
		if (splitedTexts.Length>1)
		{
			textLabel.text=splitedTexts[1];
		}
		else
		{
			textLabel.text = string.Empty;	
		}
		
		if (splitedTexts.Length>2)
		{
			but1Label.text=splitedTexts[2];
		}
		else
		{
			but1Label.text = string.Empty;	
		}	
		
		if (splitedTexts.Length>3)
		{
			but2Label.text=splitedTexts[3];
		}
		else
		{
			but2Label.text = string.Empty;	
		}	
		
		if (splitedTexts.Length>4)
		{
			but3Label.text=splitedTexts[4];
		}
		else
		{
			but3Label.text = string.Empty;	
		}	
		if (splitedTexts.Length>5)
		{
			but4Label.text=splitedTexts[5];
		}
		else
		{
			but4Label.text = string.Empty;	
		}	

		// labelCount is how far the body's relativeSize.y falls below 4.5. With relativeSize.y 2
		// it is 2.5, so the title drops 50, each button rises 50 and the window scale shrinks 100.
		// A taller body makes it negative, which moves the title up, moves the buttons down and
		// grows the window.
		float labelCount=textLabel.relativeSize.y;

		labelCount=4.5f-labelCount;
		// Every move adds to the current positions, so calling Reflesh twice on one popup shifts
		// everything twice.
		var titY=titleLabel.transform.localPosition.y-20*labelCount;
		titleLabel.transform.localPosition=new Vector3(titleLabel.transform.localPosition.x,titY,titleLabel.transform.localPosition.z);

		var but1PosY=but1Label.transform.parent.localPosition.y+20*labelCount;
		but1Label.transform.parent.localPosition=new Vector3(but1Label.transform.parent.localPosition.x,but1PosY,but1Label.transform.parent.localPosition.z);

		var but2PosY=but2Label.transform.parent.localPosition.y+20*labelCount;
		but2Label.transform.parent.localPosition=new Vector3(but2Label.transform.parent.localPosition.x,but2PosY,but2Label.transform.parent.localPosition.z);

		var but3PosY=but3Label.transform.parent.localPosition.y+20*labelCount;
		but3Label.transform.parent.localPosition=new Vector3(but3Label.transform.parent.localPosition.x,but3PosY,but3Label.transform.parent.localPosition.z);

		var but4PosY=but4Label.transform.parent.localPosition.y+20*labelCount;
		but4Label.transform.parent.localPosition=new Vector3(but4Label.transform.parent.localPosition.x,but4PosY,but4Label.transform.parent.localPosition.z);

		var winScaleY=windowTF.localScale.y-40*labelCount;
		windowTF.localScale=new Vector3(windowTF.localScale.x,winScaleY,windowTF.localScale.z);

		// An empty title frees more room: the body rises 30, every button rises another 50 and the
		// window shrinks another 100.
		if (string.IsNullOrEmpty(titleLabel.text))
		{
			var textPosY=textLabel.transform.localPosition.y+30;
			textLabel.transform.localPosition=new Vector3(textLabel.transform.localPosition.x,textPosY,textLabel.transform.localPosition.z);
		
			var but1PosY2=but1Label.transform.parent.localPosition.y+50;
			but1Label.transform.parent.localPosition=new Vector3(but1Label.transform.parent.localPosition.x,but1PosY2,but1Label.transform.parent.localPosition.z);
			
			var but2PosY2=but2Label.transform.parent.localPosition.y+50;
			but2Label.transform.parent.localPosition=new Vector3(but2Label.transform.parent.localPosition.x,but2PosY2,but2Label.transform.parent.localPosition.z);
			
			var but3PosY2=but3Label.transform.parent.localPosition.y+50;
			but3Label.transform.parent.localPosition=new Vector3(but3Label.transform.parent.localPosition.x,but3PosY2,but3Label.transform.parent.localPosition.z);
			
			var but4PosY2=but4Label.transform.parent.localPosition.y+50;
			but4Label.transform.parent.localPosition=new Vector3(but4Label.transform.parent.localPosition.x,but4PosY2,but4Label.transform.parent.localPosition.z);
			
			var winScaleY2=windowTF.localScale.y-100;
			windowTF.localScale=new Vector3(windowTF.localScale.x,winScaleY2,windowTF.localScale.z);
		}
	}

	public virtual    void ChangeTitle(string text)
	{
		titleLabel.text = text;
	}

	public virtual    void ChangeInfo(string text)
	{
		textLabel.text = text;
	}

	public virtual    void Main()
	{
	}
}
