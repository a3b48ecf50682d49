/*
 * Unity component that plays sounds by passing an index to AudioManager.PlaySound; its other
 * methods are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioHelper : MonoBehaviour
{
    public AudioHelper()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// The index is passed on as given, and AudioManager.PlaySound decides which sound it selects.
    /// </summary>
    public virtual void CSCallAudio(int index) => AudioManager.PlaySound(index);

    public virtual void Main()
    {
    }
}
