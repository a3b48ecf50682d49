/*
 * If the boot scene has not run yet, stores this scene's index in GameStart.jumpToLevel and loads
 * scene 0.
 */
using UnityEngine;

[System.Serializable]
public class JumpToStart : MonoBehaviour {
	
public void Awake() {
	if (Application.loadedLevel==0) {
		print("先把场景加入场景列表里！操你妈傻逼unity卡死好几回！害老子白做！");
	}
	else if (!GameStart.totalLoaded) {
		GameStart.jumpToLevel= Application.loadedLevel;
		Application.LoadLevel(0);
	}
}

}
