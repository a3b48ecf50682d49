/*
 * Keeps a world-space health and reload bar above a unit, turned toward the camera. Hp changes
 * come in through the unit's onHpChange event, which recolors and resizes the bar and spawns
 * damage text through the game manager. When hp reaches zero, the bar fades out over one second
 * and then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeBar3D : MonoBehaviour
{
    public Transform myTF;
    public UnitLogic myUnit;

    public Transform mainCamera;
    public Transform barTF;
    private Quaternion direction = new Quaternion();

    public Image bgImage;
    public Image barImage;
    public Image reloadingBarImage;

    public float alpha;
    public Transform damageTextPos;

    public bool unitDestroyed;

    /// <summary>
    /// This subscribes to the unit's hp event, so the bar only updates after this call. The bar is
    /// raised to the unit's height plus half its size.
    /// </summary>
    public void Inti(UnitLogic unit)
    {
        myUnit = unit;
        myUnit.onHpChange += OnHpChange;
        direction = myTF.localRotation;

        barTF.localPosition = Vector3.up * myUnit.myHeight + Vector3.up * myUnit.mySize *0.5f;
    }

    public void LateUpdate()
    {
        // alpha starts at 1 when the unit dies and falls by deltaTime each frame, so the fade
        // lasts about one second.
        if (unitDestroyed && alpha > 0)
        {
            alpha = Mathf.Max(0, alpha - Time.deltaTime);
            if (alpha <= 0)
            {
                Destroy(gameObject);
                return;
            }

            Color c = bgImage.color;
            c.a = alpha;
            bgImage.color = c;

            c = barImage.color;
            c.a = alpha;
            barImage.color = c;
            
            c = reloadingBarImage.color;
            c.a = alpha;
            reloadingBarImage.color = c;
        }
        else if (myUnit != null)
        {
            // The reload bar is filled as the complement of the reloading rate.
            reloadingBarImage.fillAmount = (1 - myUnit.GetReloadingRate());
        }

        SetPos();
    }

    public void OnHpChange(float oldHp, float newHp, float totalHp, float changeHp, float scale)
    {
        // The color comes from the remaining hp share: above 0.5 it is green, above 0.25 it is
        // yellow, and otherwise it is red. For example, 30 of 100 hp gives 0.3, which is yellow.
        float rate = newHp / totalHp;
        
        if (rate > 0.5f)
        {
            barImage.color = Color.green;
        }
        else if (rate > 0.25f)
        {
            barImage.color = Color.yellow;
        }
        else
        {
            barImage.color = Color.red;
            // Hp at or below zero starts the fade in LateUpdate.
            if (rate <= 0)
            {
                alpha = 1;
                unitDestroyed = true;
            }
        }

        barImage.fillAmount = rate;

        SetPos();

        CreatDamageText(changeHp, scale);
    }

    public void SetPos()
    {
        if (myUnit != null)
        {
            myTF.position = myUnit.myTF.position;
        }

        // The rotation captured in Inti is combined with the camera's rotation so the bar faces
        // the view. This still runs after the unit reference is gone.
        myTF.rotation = mainCamera.rotation*direction;
    }

    public void CreatDamageText(float amount,float scale)
    {
        MainGameManager.singleTon.CreatDamageText(amount, scale, damageTextPos.position);
    }
}
