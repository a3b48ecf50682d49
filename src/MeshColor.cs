/*
 * Every frame, fills the mesh's vertex color array with myColor and assigns it back, so each
 * vertex shows that color.
 */
using UnityEngine;

[System.Serializable]
public class  MeshColor : MonoBehaviour
{
	public Color myColor;
	
	public void Update () {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        // One color per vertex, since mesh.colors must match the vertex count.
        Color[] colors = new Color[vertices.Length];
        for (int i=0;i<vertices.Length;i++)
            colors[i] = myColor;
        mesh.colors = colors;
	}
}
