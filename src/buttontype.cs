/*
 * Button actions: grabbing, blackmailing, bleeding white or releasing a slave, or hiding buttons.
 */
using UnityEngine;

[System.Serializable]
public enum ButtonType{
	GrabSlave,
	BlackmailSlave,
	BleedWhiteSlave,
	ReleaseSlave,
	HideOperateBtns,
	

}
