/*
 * Creates star-rating widgets by cloning a hidden prototype; their sprites can be filled, rotated
 * or spread. The static i is the loop index shared by every instance and method.
 */
using UnityEngine;

[System.Serializable]
public class UnitStarIcon : MonoBehaviour
{
    [System.NonSerialized]
    public static UnitStarIcon singleTon;
    public UISprite[] stars;
    [System.NonSerialized]
    public static int i;
    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Each star sprite also takes the parent's layer.
    /// </summary>
    public static UnitStarIcon CreatStarIcon(Transform tf)
    {
        if (!singleTon) { return null; }
        UnitStarIcon nIcon = (UnitStarIcon)Object.Instantiate(singleTon);
        nIcon.transform.parent = tf;
        nIcon.gameObject.layer = tf.gameObject.layer;
        i = 0;
        for (; i < nIcon.stars.Length; i++)
        {
            nIcon.stars[i].gameObject.layer = tf.gameObject.layer;
        }
        nIcon.transform.localScale = Vector3.one;
        nIcon.transform.localPosition = Vector3.zero;
        nIcon.gameObject.SetActive(true);
        return nIcon;
    }
    /// <summary>
    /// Turns each star position a quarter turn clockwise about z and zeroes z: (x, y, z) becomes
    /// (y, -x, 0), so a star at (10, 0, 5) ends at (0, -10, 0).
    /// </summary>
    public virtual void ChangeDir()
    {
        i = 0;
        for (; i < stars.Length; i++)
        {
            stars[i].transform.localPosition=new Vector3(stars[i].transform.localPosition.x,stars[i].transform.localPosition.y,stars[i].transform.localPosition.x);
            stars[i].transform.localPosition = new Vector3(stars[i].transform.localPosition.y, -stars[i].transform.localPosition.z, stars[i].transform.localPosition.x);
            stars[i].transform.localPosition = new Vector3(stars[i].transform.localPosition.x, stars[i].transform.localPosition.y, 0);
        }
    }
    /// <summary>
    /// Fills the first count sprites and empties the rest. With five sprites, a count of 3 gives
    /// three full and two empty, and any count above five fills them all.
    /// </summary>
    public virtual void SetStars(int count)
    {
        i = 0;
        for (; i < Mathf.Min(count,stars.Length); i++)
        {
            stars[i].spriteName = "UnitStar";
        }
        for (i=count; i < stars.Length; i++)
        {
            stars[i].spriteName = "UnitStar_Empty";
        }
    }
    /// <summary>
    /// Scales each star position from the widget origin; for example, 0.5 halves the spacing.
    /// </summary>
    public virtual void ChangeOffset(float offsetRate)
    {
        i = 0;
        for (; i < stars.Length; i++)
        {
            stars[i].transform.localPosition = stars[i].transform.localPosition * offsetRate;
        }
    }
}
