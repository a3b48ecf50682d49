/*
 * Creates flag widgets by cloning a hidden prototype under a parent. SetFlag shows the sprite
 * named by a country code.
 */
using UnityEngine;

[System.Serializable]
public class UnitFlagIcon : MonoBehaviour
{
    [System.NonSerialized]
    public static UnitFlagIcon singleTon;
    public UISprite flag;
    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;
            gameObject.SetActive(false);
        }
    }
    public static UnitFlagIcon CreateFlagIcon(Transform tf)
    {
        if (!singleTon) { return null; }
        UnitFlagIcon nIcon = (UnitFlagIcon)Object.Instantiate(singleTon);
        nIcon.transform.parent = tf;
        nIcon.gameObject.layer = tf.gameObject.layer;
        nIcon.transform.localScale = Vector3.one;
        nIcon.transform.localPosition = Vector3.zero;
        nIcon.gameObject.SetActive(true);
        return nIcon;
    }
	/// <summary>
	/// Accepts only GER, USA, RUS, FRA and UK, matched exactly. Any other code leaves the current
	/// sprite in place.
	/// </summary>
	public virtual void SetFlag (string flagName)
    {
        if (flagName == "GER") { flag.spriteName = "GER"; }
        if (flagName == "USA") { flag.spriteName = "USA"; }
        if (flagName == "RUS") { flag.spriteName = "RUS"; }
        if (flagName == "FRA") { flag.spriteName = "FRA"; }
        if (flagName == "UK") { flag.spriteName = "UK"; }
	}
}
