using UnityEngine;
using System;

/// <summary>
/// A base equipment type (Chassic, Turret, Driver, ...) with the properties its parts show.
/// </summary>
[System.Serializable]
public class BaseEquipData
{
	public string key;
	public BaseProp[] basicProps = new BaseProp[0];
}
