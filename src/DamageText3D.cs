/*
 * Shows a damage number in world space that stays turned toward the camera and removes itself
 * after a set lifetime.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageText3D : MonoBehaviour
{
    public Transform myTF;
    public Transform mainCamera;
    public Text text;
    public float life = 1;
    private Quaternion direction = new Quaternion();

    /// <summary>
    /// The damage is floored for display, so 12.7 shows as "12". Destruction is scheduled here, so
    /// this must be called once after spawning.
    /// </summary>
    public void Inti(float damage, float scale)
    {
        text.text = "" + Mathf.FloorToInt(damage);
        Destroy(gameObject, life);
        direction = myTF.localRotation;
        myTF.localScale *= scale;
    }

    public void LateUpdate()
    {
        // The rotation captured at setup is applied on top of the camera's rotation, so the text
        // keeps facing the view as the camera turns.
        myTF.rotation = mainCamera.rotation * direction;
    }
}
