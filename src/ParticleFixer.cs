using System;
using UnityEngine;

[Serializable]
public class ParticleFixer : MonoBehaviour
{
	public ParticleSystem myPat;
	
	public virtual  void  Start (){
	}

	public virtual  void  Update (){
		// Dividing by the time scale keeps the particles playing at real-time speed, e.g. a scale
		// of 0.5 gives playback speed 2. At a time scale of zero the last speed is kept.
		if(Time.timeScale > 0)
			myPat.playbackSpeed = 1/Time.timeScale; 
	}

	public virtual  void  Main (){}
}
