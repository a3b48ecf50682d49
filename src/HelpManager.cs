/*
 * Builds the help panel. RefleshClass clears the table's active rows, waits a frame, clones a
 * picture or text template for each HelpItem of the given HelpClass, then re-lays out the table
 * and scroll panel. Awake claims the singleton and shows the battle topic in the MainGame level
 * and the default topic elsewhere. HelpClass buttons restart the same coroutine for their own
 * topic. NGUIFixer stays force-locked while this panel is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class HelpManager : MonoBehaviour
{
    public static HelpManager singleTon;
    public Transform textPrefab;
    public UITexture picPrefab;
    public UITable myTable;
    public UIDraggablePanel myPanel;
    public HelpClass defaultClass;
    public HelpClass defauleClassInBattle;
    public static int i;
    public virtual void Awake()
    {
        // Only the first instance becomes the singleton, but later ones still build their own
        // topic below.
        if (!singleTon) singleTon = this;
        if (Application.loadedLevelName == "MainGame") StartCoroutine_Auto(RefleshClass(defauleClassInBattle));
        else StartCoroutine_Auto(RefleshClass(defaultClass));
    }

    public virtual IEnumerator RefleshClass(HelpClass helpClass)
    {
        helpClass.Init();
        {
            IEnumerator children = UnityRuntimeServices.GetEnumerator(myTable.transform);
            while (children.MoveNext())
            {
                object o = children.Current;
                if (!(o is Transform)) o = Boo.Lang.Runtime.RuntimeServices.Coerce(o, typeof(Transform));
                Transform child = (Transform)o;
                // Only active children are destroyed; inactive ones stay.
                if (child.gameObject.activeSelf)
                {
                    Object.Destroy(child.gameObject);
                    UnityScript.Lang.UnityRuntimeServices.Update(children, child);
                }
            }
        }
        // Destroy takes effect at the end of the frame, so waiting one frame keeps the old rows
        // out of the later Reposition.
        yield return null;
        i = 0;
        for (; i < helpClass.myItems.Count; i++)
        if (helpClass.myItems[i].myPic)
        {
            UITexture newpPicPrefab = (UITexture) Object.Instantiate(picPrefab);
            newpPicPrefab.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
            newpPicPrefab.material.mainTexture = helpClass.myItems[i].myPic;
            newpPicPrefab.transform.parent = picPrefab.transform.parent;
            newpPicPrefab.transform.localPosition = picPrefab.transform.localPosition;
            newpPicPrefab.transform.localScale = picPrefab.transform.localScale;
            // A nonzero myPicYScale sets height from width: width 200 with 0.5 gives height 100,
            // while zero keeps the template's scale.
            if (helpClass.myItems[i].myPicYScale != 0)
            {
                Vector3 scale = newpPicPrefab.transform.localScale;
                scale.y = scale.x * helpClass.myItems[i].myPicYScale;
                newpPicPrefab.transform.localScale = scale;
            }
            newpPicPrefab.gameObject.SetActive(true);
            // Zero-padded names such as 009 and 010 sort in item order.
            newpPicPrefab.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, i.ToString("000"));
        }
        else
        {
            // Text rows clone textPrefab and wrap each 【…】 in an NGUI yellow color tag, so 【A】
            // becomes [ffff00]【A】[-].
            Transform newTextPrefab = (Transform) Object.Instantiate(textPrefab);
            ((UILabel) newTextPrefab.GetChild(0).GetComponent(typeof(UILabel))).text = helpClass.myItems[i].myString.Replace("【", "[ffff00]【").Replace("】", "】[-]");
            newTextPrefab.transform.parent = textPrefab.transform.parent;
            newTextPrefab.transform.localPosition = textPrefab.transform.localPosition;
            newTextPrefab.transform.localScale = textPrefab.transform.localScale;
            newTextPrefab.gameObject.SetActive(true);
            newTextPrefab.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, i.ToString("000"));
        }
        myTable.Reposition();
        myPanel.ResetPosition();
    }

    public virtual void OnEnable()
    {
        // Locks only if the NGUIFixer singleton exists; OnDisable releases it the same way.
        if (NGUIFixer.singleTon) NGUIFixer.singleTon.ForceLock(true);
    }

    public virtual void OnDisable()
    {
        if (NGUIFixer.singleTon) NGUIFixer.singleTon.ForceLock(false);
    }
}
