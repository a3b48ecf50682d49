using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads scenes behind a loading cover: BeginLoadingAnim shows the cover, the scene loads,
/// FinishLoadingAnim takes it away. loading is true from the start of LoadLevel until the cover
/// is gone. The loader lives through scene loads, so the rest of a load runs on it even when the
/// caller's object is unloaded.
/// </summary>
[Serializable]
public class ApplicationLoader : MonoBehaviour
{
	[NonSerialized]
	public static ApplicationLoader singleTon;
	[NonSerialized]
	public static bool loading;
	public GameObject loadingCover;
	public UILabel loadingLabel;

	public virtual void Awake () {
		if(!singleTon) {
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if(singleTon != this) {
			Destroy(gameObject);
			return;
		}
		if(!loadingCover) {
			loadingCover = new GameObject("LoadingCover");
			loadingCover.transform.parent = transform;
			loadingLabel = loadingCover.AddComponent<UILabel>();
			loadingCover.SetActive(false);
		}
	}

	public virtual IEnumerator LoadLevel (string levelName) {
		loading = true;
		yield return StartCoroutine(BeginLoadingAnim());
		Application.LoadLevel(levelName);
		StartCoroutine(FinishLoadingAnim());
	}

	public virtual IEnumerator LoadLevel (int levelIndex) {
		loading = true;
		yield return StartCoroutine(BeginLoadingAnim());
		Application.LoadLevel(levelIndex);
		StartCoroutine(FinishLoadingAnim());
	}

	public virtual IEnumerator BeginLoadingAnim () {
		if(loadingLabel) loadingLabel.text = LocLang.GetLocString("_Loading");
		loadingCover.SetActive(true);
		// One frame for the cover to show before the work behind it starts.
		yield return null;
	}

	public virtual IEnumerator FinishLoadingAnim () {
		// One frame for the new screen to set itself up under the cover.
		yield return null;
		loadingCover.SetActive(false);
		loading = false;
	}
}
