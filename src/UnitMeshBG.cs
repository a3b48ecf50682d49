/*
 * Creates grade-background widgets by cloning a hidden prototype under a parent, and picks the
 * sprite name from a numeric grade.
 */
using UnityEngine;

[System.Serializable]
public class UnitMeshBG : MonoBehaviour
{
    [System.NonSerialized]
    public static UnitMeshBG singleTon;
    public UISprite meshBGName;
    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;
            gameObject.SetActive(false);
        }
    }
    public static UnitMeshBG CreateMeshBg(Transform tf)
    {
        if (!singleTon) { return null; }
        UnitMeshBG nIcon = (UnitMeshBG)Object.Instantiate(singleTon);
        nIcon.transform.parent = tf;
        nIcon.gameObject.layer = tf.gameObject.layer;
        nIcon.transform.localScale = Vector3.one;
        nIcon.transform.localPosition = Vector3.zero;
        nIcon.gameObject.SetActive(true);
        return nIcon;
    }
    /// <summary>
    /// Grades 1 to 5 map to the white, green, blue, purple and gold sprites. The float is compared
    /// exactly, so 2.5 or 0 leaves the current sprite unchanged.
    /// </summary>
    public virtual void SetMeshBG(float grade)
    {
        if (grade == 1) { meshBGName.spriteName = "web-white"; }
        if (grade == 2) { meshBGName.spriteName = "web-green"; }
        if (grade == 3) { meshBGName.spriteName = "web-blue"; }
        if (grade == 4) { meshBGName.spriteName = "web-purple"; }
        if (grade == 5) { meshBGName.spriteName = "web-gold"; }
    }
    /// <summary>
    /// Uses the same grade mapping, with "_Bars" appended to each sprite name.
    /// </summary>
    public virtual void SetBarsMeshBG(float grade)
    {
        if (grade == 1) { meshBGName.spriteName = "web-white_Bars"; }
        if (grade == 2) { meshBGName.spriteName = "web-green_Bars"; }
        if (grade == 3) { meshBGName.spriteName = "web-blue_Bars"; }
        if (grade == 4) { meshBGName.spriteName = "web-purple_Bars"; }
        if (grade == 5) { meshBGName.spriteName = "web-gold_Bars"; }
    }
}
