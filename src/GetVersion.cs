/*
 * Shows GlobalOption.playerVersion in the assigned label on start.
 */
using UnityEngine;

[System.Serializable]
public class GetVersion : MonoBehaviour {
public UILabel versionLabel;

public void Start () {
	versionLabel.text=GlobalOption.playerVersion;
}

public void Update () {
}

}
