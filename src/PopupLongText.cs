/*
 * Shows a long text popup whose caption and button label both come from one string, split on
 * "<meow>" without regard to case. The part before the marker is the body. The part after it is
 * the button caption, where an empty caption or "OK" becomes the localized confirm text. Reflesh
 * runs as a coroutine. It keeps the label fully transparent while the new text is set, then
 * restores the label's color ten frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class PopupLongText : MonoBehaviour {

    public PopupManager manager;
    public bool messageSent;

    public UILabel textLabel;
    public UILabel but1Label;

    public void ButtonTap(string text)
    {
        if (this.messageSent)
            return;

        this.messageSent = true;

        this.manager.ButtonTap(text);
    }

    public IEnumerator Reflesh(string text)
    {
        string[] tempStrs = null;

        tempStrs = Regex.Split(text, "<meow>", RegexOptions.IgnoreCase);

        // With no marker the button label is left empty.
        if (tempStrs.Length > 1 )
            if(tempStrs[1] == string.Empty ||  tempStrs[1] == "OK")
                but1Label.text = LocLang.GetLocString("_Confirm");
            else
                but1Label.text = tempStrs[1];
        else
            but1Label.text = string.Empty;

        yield return null;

        Color tempColor;

        tempColor = new Color();

        tempColor = this.textLabel.color;

        // Fully transparent, so the new text stays hidden for the frames that follow.
        this.textLabel.color = new Color(0, 0, 0, 0);

        if (tempStrs.Length > 0)
            this.textLabel.text = tempStrs[0];
        else
            this.textLabel.text = string.Empty;

        int i;
        
        i = 0;

        while (i < 10)
        {
            yield return null;
            i++;
        }

        this.textLabel.color = tempColor;
    }

    public void ChangeInfo(string text)
    {
        this.textLabel.text = text;
    }

    public void Main()
    {
    }
}
