/*
 * Empty component adding no fields or methods beyond MonoBehaviour itself.
 */
using UnityEngine;

public class iToolsEventListener : MonoBehaviour
{
}
