/*
 * Runs the Android TrustEveryone call once, when this component starts.
 */
using UnityEngine;

public class TrustEveryoneTest : MonoBehaviour
{
    void Start()
    {
        TrustEveryoneBinding.TrustEveryone();
    }
}
