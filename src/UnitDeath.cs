/*
 * Plays a unit's death effect by swapping its materials to a destroy shader, fading them, and then
 * destroying the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDeath : MonoBehaviour
{
    public List<Material> mats;
    public float countDown;

    void Start()
    {
        foreach (Material m in mats)
        {
            m.color = Color.gray;
            // This changes the listed Material assets in place, so every renderer that shares them
            // is affected as well.
            m.shader = Shader.Find("Cyvatix/Tank Destroy");
            m.SetTexture("_ExploTex", Resources.Load("Effect/Noise", typeof(Texture2D)) as Texture2D);
        }

        // The countdown sets the material alpha. It starts at 1, and the object is removed at
        // 0.25, so the effect lasts about 0.75 seconds.
        countDown = 1;

        MeowTool.SetLayer(transform,LayerMask.NameToLayer("Scrap"));
    }
	
	// Update is called once per frame
	void Update ()
	{
        countDown -= Time.deltaTime;

	    if (countDown <= 0.25f)
	    {
	        Destroy(gameObject);
            return;
	    }

        foreach (Material m in mats)
        {
            m.color = new Color(0.5f, 0.5f, 0.5f, countDown);
        }
	}
}
