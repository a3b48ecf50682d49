/*
 * Drapes a decal mesh over the active terrain by moving each vertex to the terrain height plus a
 * small upward offset.
 */
using UnityEngine;

public class SimpleTerrainDecal : MonoBehaviour
{
	public static Terrain mainTerrain;

	public Transform myTF;

	public MeshFilter myMF;

	public Mesh myMesh;

	public bool needCalculate;

	public static Vector3 offset = new Vector3(0, 0.2f, 0);

	void Awake()
	{
		// mesh returns a per-object copy, so reshaping leaves other decals alone.
		myMesh = myMF.mesh;
		// Queue 2990 is set on the shared material, so it holds for every decal using it.
		GetComponent<Renderer>().sharedMaterial.renderQueue = 2990;
	}

	void Start()
	{
		Calculate();
	}

	void Update()
	{
		if (needCalculate)
			Calculate();
	}

	public void Calculate()
	{
		needCalculate = false;
		if (mainTerrain == null)
			mainTerrain = Terrain.activeTerrain;
		Vector3[] vertices = myMesh.vertices;
		for (int i = 0; i < vertices.Length; i++)
		{
			var vertice_pos = myTF.TransformPoint(vertices[i]);
			vertice_pos.y = mainTerrain.SampleHeight(vertice_pos);
			vertices[i] = myTF.InverseTransformPoint(vertice_pos + offset);
		}
		myMesh.vertices = vertices;
	}
}
