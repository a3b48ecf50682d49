/*
 * Holds links to the groups before and after it.
 */
using UnityEngine;

[System.Serializable]
public class ItemDisplayerGroup : MonoBehaviour
{
    public ItemDisplayerGroup lastPage;
    public ItemDisplayerGroup nextPage;
}
