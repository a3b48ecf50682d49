/*
 * Holds one help topic's entries; a click asks HelpManager to rebuild the list, and Init fills
 * entries from localized text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HelpItem{
    public Texture myPic;
    public string myString;
    public float myPicYScale;
}

[System.Serializable]
public class HelpClass : MonoBehaviour {
    public List<HelpItem> myItems;
    public HelpClass(){
        myItems = new  List<HelpItem>();
    }

    void Start () {

    }

    void Update () {

    }
    void OnClick(){
        StartCoroutine(HelpManager.singleTon.RefleshClass(this));
    }
    public void Init(){
        myItems = new  List<HelpItem>();
        // Probes keys Help_<objectName>_0, _1 and so on, stopping at the first whose returned text
        // still contains "Help_".
        for(;;){
            HelpItem hi = new HelpItem();
            hi.myString = LocLang.GetLocString("Help_"+gameObject.name+"_"+myItems.Count);
            if(!hi.myString.Contains("Help_"))
                myItems.Add(hi);
            else break;
        }
    }
}
