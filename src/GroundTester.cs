/*
 * Each frame, casts a ray straight down from this object against testLayer, then moves kengTF to
 * the hit point and tilts it to the surface normal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GroundTester : MonoBehaviour
{
    public LayerMask testLayer;
    public Transform kengTF;
    void Awake()
    {
        
	}
    void Start()
    {
        
    }

	private void Update()
	{
		// If nothing is hit, kengTF keeps its last pose.
		if (Physics.Raycast(new Ray() { origin = this.transform.position, direction = Vector3.down }, out var hit, Mathf.Infinity, testLayer))
		{
			Debug.Log(hit.textureCoord);
			this.kengTF.position = hit.point;
			this.kengTF.up = hit.normal;
		}
	}
}
