/*
 * Knocks a tree over, away from whatever enters its trigger, by attaching it to a spawned falling
 * object that is destroyed after a fixed time.
 */
using UnityEngine;

public class TreeFall : MonoBehaviour
{
    public Transform myTF;
    public static float treeFallTime = 2;

    void Awake()
    {
        myTF = transform;
    }

    void OnTriggerEnter(Collider other)
    {
        Vector3 forward = other.transform.position - myTF.position;

        Fall(forward);
    }

    public void Fall(Vector3 forward)
    {
        // The vertical part is dropped so the tree only tips along the ground plane.
        forward.y = 0;

        GameObject prefab = Resources.Load("Main/TreeFall") as GameObject;

        GameObject treeFalled = (GameObject) Instantiate(prefab);

        treeFalled.transform.position = myTF.position;
        treeFalled.transform.forward = forward;

        // The tree becomes a child of the spawned object, so the Destroy call below removes the
        // tree as well.
        myTF.parent = treeFalled.transform.GetChild(0);

        Destroy(treeFalled, treeFallTime);

        // The collider is turned off so the tree cannot fall a second time.
        collider.enabled = false;
    }
}
