/*
 * Marks the player as not using an account, then runs the linked start button's click logic.
 */
using UnityEngine;

[System.Serializable]
public class GuestButton : MonoBehaviour {
	
public GameStartButton startButton;

public void Awake() {
}

public void Start() {
}
 
public void Update () {
}
 
public void OnClick () {
	GlobalOption.usingPlayerAccount=false;
	startButton.OnClick();
}

}
