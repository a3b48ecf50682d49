/*
 * Keeps a screen-space health bar over a unit and moves its floating damage texts with it. Once
 * the unit is gone, the bar graphics are removed, but the object itself stays until its
 * damage-text list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LifeBar : MonoBehaviour
{
    public Camera mainCamera;

    public RectTransform myTF;
    public RectTransform bgTF;
    public RectTransform barTF;
    public Image bar;

    public Color playerColor;
    public Color enemyColor;

    public UnitLogic myUnit;

    public DamageText damageTextPrefab;

    public List<DamageText> myTexts = new List<DamageText>();

    /// <summary>
    /// Must be called before the first LateUpdate runs, because LateUpdate reads the unit's hp.
    /// </summary>
    public void Inti(UnitLogic unit)
    {
        myUnit = unit;

        // For slave units, the bar's width and offset are both cut to 60 percent, so their bars
        // look smaller than the master's.
        if (myUnit.isSlave)
        {
            bgTF.localPosition = bgTF.localPosition*0.6f;
            bgTF.sizeDelta = new Vector2(bgTF.sizeDelta.x*0.6f, bgTF.sizeDelta.y);
        }

        if (myUnit.playerSide)
        {
            bar.color = playerColor;
        }
        else
        {
            bar.color = enemyColor;
        }
    }

    void LateUpdate()
    {
        // Once the background is destroyed, it compares equal to null on later frames, so this
        // block runs only once.
        if (myUnit == null)
        {
            if (bgTF != null)
            {
                Destroy(bgTF.gameObject);
                Destroy(barTF.gameObject);
            }

            if (myTexts.Count == 0)
            {
                Destroy(gameObject);
                return;
            }
        }
        else
        {
            Vector3 screenPos;
            // Plane units are tracked through their plane transform and not through their root
            // transform.
            if (myUnit.isPlane)
            {
                screenPos = mainCamera.WorldToScreenPoint(myUnit.planeTF.position);
            }
            else
            {
                screenPos = mainCamera.WorldToScreenPoint(myUnit.myTF.position);
            }

            myTF.position = screenPos;
            // The right edge is pulled in by the missing share of the width. For example, with a
            // width of 100 and 30 of 120 hp, the factor is 0.25 minus 1, which gives -75, so 25
            // units stay visible.
            barTF.offsetMax = new Vector2(bgTF.rect.width * (myUnit.hp / myUnit.maxHp - 1), 0);
        }

        foreach (DamageText t in myTexts)
        {
            t.myTF.position = myTF.position;
        }
    }

    /// <summary>
    /// Each new text is added to myTexts, which keeps the bar object alive after its unit dies
    /// until the list is empty.
    /// </summary>
    public void CreatDamageText(float amount)
    {
        DamageText t = Instantiate(damageTextPrefab) as DamageText;

        // The clone is placed under the prefab's parent and its scale is reset to one, so it sits
        // in the same UI space as the prefab.
        t.myTF.SetParent(damageTextPrefab.myTF.parent);
        t.myTF.localScale = Vector3.one;
        t.gameObject.SetActive(true);

        t.myText.text = "" + Mathf.FloorToInt(amount);
        t.myLifeBar = this;
        myTexts.Add(t);
    }
}
