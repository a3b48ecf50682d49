/*
 * Toggle for the damage-number setting: a click flips GlobalOption.enableDamageNum and saves it,
 * and each frame the label shows the on or off text.
 */
using UnityEngine; 

public class DamageNumOption : MonoBehaviour {
    public UnityEngine.TextMesh myMesh;

    public void OnClick() {
        GlobalOption.enableDamageNum = !GlobalOption.enableDamageNum;
        GlobalOption.SaveAll();
    }

    public void Update() {

        if (GlobalOption.enableDamageNum)
            myMesh.text = LocLang.GetLocString("Option_Music_ON");
        else
            myMesh.text = LocLang.GetLocString("Option_Music_OFF");
    }
}
