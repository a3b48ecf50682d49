using UnityEngine;
using System;

/// <summary>
/// A buff a part unlocks by evolving (pskill in the config): its key names the effect
/// (DmgUp, HpAdd, ...), amount how much.
/// </summary>
[System.Serializable]
public class EvolutionBuff
{
	public string key;
	public float amount;
}
