using UnityEngine;

/// <summary>
/// One pooled effect of the battle (explosion, hit, trail, smoke): a shared particle system that
/// GameManager moves and emits, or, with the new effects on, the NewParticleData emitted instead.
/// </summary>
[System.Serializable]
public class ParticleSystemClass : MonoBehaviour
{
	public Transform myTF;
	public ParticleSystem myEmitter;
	public NewParticleData switchNewPS;
	public bool ApplySize;
}
