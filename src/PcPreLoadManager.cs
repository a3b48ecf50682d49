/*
 * Lets the user pick a windowed portrait resolution before the "Start" scene loads, but only on
 * Windows; other platforms go straight on.
 */
using UnityEngine;

[System.Serializable]
public class PcPreLoadManager : MonoBehaviour
{
    public void Start()
    {
        // Off Windows there is nothing to choose, so the scene changes at once.
        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor) Application.LoadLevel("Start");
    }
    public void Update()
    {

    }
    public void Set169()
    {
        // 640x1136 is close to 9:16.
        Screen.SetResolution(640, 1136, false);
        Application.LoadLevel("Start");
    }
    public void Set43()
    {
        // 1536x2048 is 3:4.
        Screen.SetResolution(1536, 2048, false);
        Application.LoadLevel("Start");
    }
    public void Set32()
    {
        // 640x960 is 2:3.
        Screen.SetResolution(640, 960, false);
        Application.LoadLevel("Start");
    }
    public void Main()
    {

    }
}
