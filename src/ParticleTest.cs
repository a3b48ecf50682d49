/*
 * Emits one red particle at the origin every frame.
 */
using UnityEngine;

[System.Serializable]
public class ParticleTest : MonoBehaviour {
	
	public ParticleSystem ps;
	
	public void Start () {
	
	}
	
	public void Update () {
		ps.Emit(Vector3.zero, Vector3.zero, 0.5f, 0.5f, Color.red);
	}
}
