/*
 * Drives the "FactionRotate" animation by hand each frame from PlayerCreatManager's rotatePhase,
 * offset by this object's index.
 */
using UnityEngine;

[System.Serializable]
public class FactionRotater : MonoBehaviour
{
    public float myIndex;
    public void Start()
    {
        // Zero speed stops the clip from playing itself, so only the time set in Update moves it.
        animation["FactionRotate"].speed = 0;
    }
    public void Update()
    {
        // Three phase units span the whole clip: phase 1 with index 0 gives one third of its
        // length.
        animation["FactionRotate"].time = ((PlayerCreatManager.singleTon.rotatePhase - myIndex) / 3) * animation["FactionRotate"].length;
    }
    public void Main()
    {

    }
}
