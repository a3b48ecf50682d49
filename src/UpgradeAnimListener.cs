/*
 * Plays the upgrade animation sequence with its sounds, light and bloom. StartAnim blocks UI input
 * and plays the main clip with two timed sounds. After the clip plus 0.3 seconds, it shows the
 * light at full opacity and enables bloom when the option is on. FinishAnim is the second half: it
 * plays the finish clip, runs FinishFX to fade the light and bloom, waits one second, skips the
 * tutorial step, hides the object and restores UI input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class UpgradeAnimListener : MonoBehaviour
{

    public FastBloom cameraBloom;
    public GameObject lightObject;

    public virtual void Start()
	{
	
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	
	}

    public virtual IEnumerator StartAnim()
    {
        // Input stays blocked until the last line of FinishAnim runs.
        UICamera.noFuckingControl = true;
		gameObject.SetActive(true);
        animation.Play("UpgradeAnim");

        // Sounds play 0.2 and 0.7 seconds after the start, running alongside the wait below.
        StartCoroutine_Auto(PlayAudio(0.2f));
        StartCoroutine_Auto(PlayAudio(0.7f));

        yield return new WaitForSeconds(animation["UpgradeAnim"].length + 0.3f);

        lightObject.SetActive(true);
        // Alpha is set back to 1, since FinishFX leaves it at 0.
        lightObject.renderer.material.color = new Color(lightObject.renderer.material.color.r,
            lightObject.renderer.material.color.g, lightObject.renderer.material.color.b, 1);
        if (GlobalOption.enableBloom)
        {
            cameraBloom.enabled = true;
            cameraBloom.intensity = 2.5f;
        }
    }

    

    public virtual IEnumerator PlayAudio(Single waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AudioManager.PlaySound(15);
    }

    public virtual IEnumerator FinishAnim()
    {
        animation.Play("UpgradeAnimFinish");
        yield return new WaitForSeconds(animation["UpgradeAnimFinish"].length);
        yield return StartCoroutine_Auto(FinishFX());
        yield return new WaitForSeconds(1f);
        TurtManager.singleTon.SkipTurt("TankRenovation");
		gameObject.SetActive(false);
        UICamera.noFuckingControl = false;

    }

    public virtual IEnumerator FinishFX()
    {
        Single foo = 0;
        // Alpha falls by 2 per second, so from 1 the light fades in about half a second; Max
        // clamps it at 0, which ends the loop.
        while (lightObject.renderer.material.color.a > 0)
        {
            foo = Mathf.Max(lightObject.renderer.material.color.a - Time.deltaTime*2f, 0f);
            lightObject.renderer.material.color = new Color(lightObject.renderer.material.color.r,
                lightObject.renderer.material.color.g, lightObject.renderer.material.color.b, foo);
            yield return null;
        }
        lightObject.SetActive(false);

        if (GlobalOption.enableBloom)
        {
            // Intensity falls by 5 per second, so from the 2.5 set in StartAnim it reaches 0 in
            // about half a second.
            while (cameraBloom.intensity > 0)
            {
                foo = Mathf.Max(cameraBloom.intensity - Time.deltaTime*5f, 0f);
                cameraBloom.intensity = foo;
                yield return null;
            }
            cameraBloom.enabled = false;
        }
    }


    /// <summary>
    /// Shakes the object by the same amount on all three axes for 0.1 seconds.
    /// </summary>
    public virtual void Shake(Single amount)
    {
        iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(amount, amount, amount), "time", 0.1f));
    }
}
