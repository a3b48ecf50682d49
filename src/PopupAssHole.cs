/*
 * Spins an indicator in real time and shows a status message, emitting a particle dot at a random
 * point on a line every 0.2 to 0.6 seconds. Update advances the static realRotateAngel by unscaled
 * elapsed time, and UpdateAsshole snaps it to disPlayPart steps on assHole's z axis. Because the
 * angle is static, it carries over to the next popup.
 */
using UnityEngine;

[System.Serializable]
public class PopupAssHole : MonoBehaviour {

	[System.NonSerialized]
	public static PopupAssHole curAH;
	public PopupManager manager;
	public bool messageSent;
	public UILabel textLabel;

	public Transform assHole;

	public float realDeltaTime;
	public double lastRealTime;

	[System.NonSerialized]
	public static float realRotateAngel;

	public float rotateSpeed = 360f;

	[System.NonSerialized]
	public static float displayRotateAngel;

	public float disPlayPart = 1;
	public bool clockWish = true;

	public Transform dotTF;
	public ParticleSystem dotPS;
	public float nextPatTime;

	public Transform dotPos1;
	public Transform dotPos2;

	public void Awake() {
		curAH = this;
		
		lastRealTime = Time.realtimeSinceStartup;
		// Zero counts as unset, so only a first popup starts at -90; later ones keep the stored
		// angle.
		if(realRotateAngel == 0) realRotateAngel = -90f;
		UpdateAsshole();
	}

	public void Update () {
		// Unscaled real time keeps the spin going while Time.timeScale is 0.
		realDeltaTime = (float)(Time.realtimeSinceStartup - lastRealTime);
		lastRealTime = Time.realtimeSinceStartup;
		
		realRotateAngel = realRotateAngel + realDeltaTime * rotateSpeed;
		if(realRotateAngel > 360f) realRotateAngel = realRotateAngel - 360f;
		
		UpdateAsshole();

		nextPatTime -= Mathf.Max(Time.deltaTime,Timer.deltaRealTime);

		if(nextPatTime <= 0 && Time.timeScale > 0.1f)
		{
			dotTF.localPosition = Vector3.Lerp(dotPos1.localPosition,dotPos2.localPosition,Random.Range(0,1f));
			dotPS.Emit(1);
			nextPatTime = Random.Range(0.2f,0.6f);
		}
	}

	public virtual void UpdateAsshole() {

		// With disPlayPart 30, 47.8 shows as 30, so the indicator moves in steps.
		displayRotateAngel = Mathf.Floor(realRotateAngel / disPlayPart) * disPlayPart;
		
		if(clockWish) assHole.localEulerAngles = (assHole.localEulerAngles = new Vector3(assHole.localEulerAngles.x,assHole.localEulerAngles.y,-displayRotateAngel));
		else 		  assHole.localEulerAngles = (assHole.localEulerAngles = new Vector3(assHole.localEulerAngles.x,assHole.localEulerAngles.y,displayRotateAngel));
	}


	public virtual void Reflesh (string text) {
		string[] mm = null;
		// Shows only the text before the first "<meow>" (any case), or the localized "_Loading"
		// string when that part is empty.
		mm = System.Text.RegularExpressions.Regex.Split(text,"<meow>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		if(((System.Array)mm).Length > 0) {
			if(mm[0] == string.Empty) {
				textLabel.text = LocLang.GetLocString("_Loading");
			} else {
				textLabel.text = mm[0];
			}
		}
	}

	public virtual void ChangeInfo (string text) {
		textLabel.text = text;
	}

	public virtual void Main() {
	}
}
