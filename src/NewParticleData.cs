/*
 * Holds the emission presets that NewParticleManager.ParticleEmit plays.
 */
using UnityEngine;

[System.Serializable]
public partial class NewParticleData : MonoBehaviour {
	
	public OneEmit[] myDatas;
	
	public void Start () {
	
	}
	
	public void Update () {
	
	}
		
}
