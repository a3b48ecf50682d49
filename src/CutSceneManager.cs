/*
 * Shows the cutScenes one per tap and wraps each change in the loading animation. After the last
 * scene, it sets gameMode to 99 and loads MainGame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutSceneManager : MonoBehaviour
{
	public GameObject[] cutScenes;

	public int curScene;

	public Collider tapCollider;

	public UITweener maskTweener;

	public void Start()
	{
	}

	public IEnumerator PlayerTap()
	{
		if (curScene < cutScenes.Length - 1)
		{
			yield return StartCoroutine(LoadNextScene());
		}
		else
		{
			GlobalOption.gameMode = 99;
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
		}
	}

	public IEnumerator LoadNextScene()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		// The scenes are swapped while the loading animation covers the screen, between its begin
		// and its finish.
		cutScenes[curScene].SetActive(false);
		curScene++;
		cutScenes[curScene].SetActive(true);
		yield return StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual void Main()
	{
	}
}
