/*
 * Gives global access to a set of anchor transforms in the scene.
 */
using UnityEngine;

public class SceneAnchor : MonoBehaviour
{
    public static SceneAnchor instance;
    public Transform[] anchors;

    void Awake()
    {
        // If several instances exist, the last one to wake replaces the others.
        instance = this;
    }
}
