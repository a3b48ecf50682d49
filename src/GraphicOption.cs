/*
 * Cycles the graphic detail level on click, saving it each time, and shows the level's localized
 * name every frame.
 */
using UnityEngine;

public class GraphicOption : MonoBehaviour {
    public UnityEngine.TextMesh myMesh;

    public void OnClick() {
        // Wraps after 1, so clicks go 0, 1, 0; a stored 2 becomes 3 and is also reset to 0.
        GlobalOption.graphicLevel++;

        if (GlobalOption.graphicLevel > 1)
            GlobalOption.graphicLevel = 0;

        GlobalOption.SaveAll();
    }

    // Update is called once per frame
    public void Update () {

        // Levels outside 0 to 2 leave the label text unchanged.
        if(GlobalOption.graphicLevel == 0)
            myMesh.text = LocLang.GetLocString("Option_Graphicdetail_low");
        else if(GlobalOption.graphicLevel == 1)
            myMesh.text = LocLang.GetLocString("Option_Graphicdetail_high");
        else if(GlobalOption.graphicLevel == 2)
            myMesh.text = LocLang.GetLocString("Option_Graphicdetail_High");
	}
}
