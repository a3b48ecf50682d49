/*
 * Coroutine sequence for a pair of mechanical arms: it moves to a position, plays both arm clips
 * forward and freezes them, pulses the particle emitter sparkTime times, then plays the clips
 * backward and deactivates the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class MechArm : MonoBehaviour
{
	public Animation rightArmAnim;
	public Animation leftArmAnim;
	public ParticleEmitter myPat;
	
	public float speedRate = 1;
	public int sparkTime = 2;
	public float sparkContinue = 0.5f;
	public float sparkOffset = 0.5f;

	private int i;

	public  IEnumerator Goto (Vector3 pos)
	{
		transform.position = pos;

		rightArmAnim.Rewind();
		leftArmAnim.Rewind();

		rightArmAnim["hj2"].speed = speedRate;
		leftArmAnim["hj3"].speed = speedRate;
		
		// The wait is scaled by speedRate, so a 2 s clip at speedRate 2 waits 1.1 s; setting speed
		// 0 afterwards holds the pose at the clip's end.
		yield return new WaitForSeconds(rightArmAnim["hj2"].length/speedRate+0.1f);
		
		rightArmAnim["hj2"].speed = 0;
		leftArmAnim["hj3"].speed = 0;

		i = 0;
		while (i < sparkTime)
		{
			myPat.emit = true;
			yield return new WaitForSeconds(sparkContinue);
			myPat.emit = false;
			yield return new WaitForSeconds(sparkOffset);
			++i;
		}
		

		// A negative speed plays each clip back from the held end toward its start.
		rightArmAnim["hj2"].speed = -speedRate;
		leftArmAnim["hj3"].speed = -speedRate;
		yield return new WaitForSeconds(rightArmAnim["hj2"].length/speedRate);

		gameObject.SetActive(false);
	}


	public void OnDisable()
	{
		// Stops the emitter so sparks don't keep flowing when deactivation cuts the coroutine off
		// mid-pulse.
		myPat.emit = false;
		gameObject.SetActive(false);
	}
}
