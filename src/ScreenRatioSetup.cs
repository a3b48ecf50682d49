/*
 * Adds F1 to F4 hotkeys for switching the window between portrait test resolutions, and only on
 * Windows.
 */
using UnityEngine;

[System.Serializable]
public class ScreenRatioSetup : MonoBehaviour
{
    public void Awake()
    {
        // Off Windows the whole GameObject is removed, so the hotkeys in Update never run there.
        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor) Destroy(gameObject);
    }
    public void Update()
    {
        // GetKey is true on every frame the key is held, so the resolution is set again each frame
        // until it is released.
        if (Input.GetKey(KeyCode.F1)) Screen.SetResolution(640, 1136, false);
        if (Input.GetKey(KeyCode.F2)) Screen.SetResolution(1536, 2048, false);
        if (Input.GetKey(KeyCode.F3)) Screen.SetResolution(640, 960, false);
        // F2 and F4 are both 3:4, at two sizes.
        if (Input.GetKey(KeyCode.F4)) Screen.SetResolution(768, 1024, false);
    }
    public void Main()
    {

    }
}
