/*
 * Merges several meshes into one skinned mesh on this object, and makes each source mesh a bone so
 * each part keeps following its own transform. MergeIt runs from Start. It first sizes every
 * buffer from the sources, then copies triangles, vertices, colors, normals and atlas-scaled UVs
 * in one pass, hides the source renderers and adds a SkinnedMeshRenderer. partIndex records each
 * source's UV range, which PartsOffset uses to move a part to another atlas tile, so PartsOffset
 * needs MergeIt to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

/********************************************************************************

ベースメッシュを合成する。
骨のウェイトを各頂点に乗せてSkinnedMeshにする。
合成後のレンダラーをDisableにする。

********************************************************************************/
[System.Serializable]
public class MeshMerger : MonoBehaviour {
	
	public MeshFilter[] meshFilters;
	public Material material;
	
	public Color defaultColor = new Color(1,1,1,1);
	
	/// <summary>
	/// Texture atlas grid size in tiles; every UV is divided by it, e.g. (4,2) maps a UV of (1,1)
	/// to (0.25,0.5).
	/// </summary>
	public Vector2 tileCount = new Vector2(1,1);
	
	/// <summary>
	/// One entry per source mesh in meshFilters order, holding the half-open range of its UVs in
	/// the merged mesh.
	/// </summary>
	public List<MinMax> partIndex = new List<MinMax>();
	
	public SkinnedMeshRenderer mySkinnedMeshRenderer;
	
	Mesh me;
	
	MeshFilter myMF;
	
	public Vector2[] tempVector2;
	
	[System.NonSerialized]
	public static int meow;
	
	public void Start () {
		MergeIt();
	}
	
	public void MergeIt()
	{
		// With no filters assigned, every MeshFilter on this object and its children is used.
		if(meshFilters.Length == 0)
		{
		MeshFilter[] filters = (MeshFilter[])GetComponentsInChildren(typeof(MeshFilter));
		meshFilters = new MeshFilter[filters.Length];
		var i = 0;
		foreach(MeshFilter mf in filters) meshFilters[i++] = mf;
		}
		//頂点数などを計算して、リストを確保する。
		var vertexCount = 0;
		var normalCount = 0;
		var triangleCount = 0;
		var testValue = 0;
		foreach(MeshFilter mf in meshFilters)
		{
			MinMax part = new MinMax();
			vertexCount  += mf.mesh.vertices.Length;
			normalCount  += mf.mesh.normals.Length;
			triangleCount += mf.mesh.triangles.Length;
			
			// A running UV total gives the ranges, e.g. sources with 24 and 36 UVs get [0,24) and
			// [24,60).
			part.min = testValue;
			testValue += mf.mesh.uv.Length;
			part.max = testValue;
			partIndex.Add(part);
			
			if(material == null)material = mf.gameObject.renderer.material;
	    }
		
	    var vertices = new Vector3[vertexCount];
	    var normals = new Vector3[normalCount];
	    var bones = new Transform[meshFilters.Length];
	    var bindPoses = new Matrix4x4[meshFilters.Length];
	    var boneWeights = new BoneWeight[vertexCount];
	    var triangles = new int[triangleCount];
	    var uvs = new Vector2[testValue];
	    var colors = new Color[vertexCount];
	
	
		// Combine them.
	    var vi = 0;
		var ni = 0;
		var ti = 0;
		var ui = 0;
		var bi = 0;
		var ci = 0;
		foreach(MeshFilter mf in meshFilters) {
	        // vi still counts only earlier meshes' vertices here, so indices are rebased before
	        // this mesh's vertices are appended; after an 8-vertex mesh, index 0 becomes 8.
	        foreach(var srcTriangle in mf.mesh.triangles) triangles[ti++] = srcTriangle + vi;
	        // Each source gets one bone: its own transform with an identity bind pose, with every
	        // vertex fully weighted to it.
	        bones[bi] = mf.transform;
	        bindPoses[bi] = Matrix4x4.identity;
	        foreach(var v in mf.mesh.vertices) {
	
	            boneWeights[vi].weight0 = 1.0f;
				boneWeights[vi].boneIndex0 = bi;
				
	            vertices[vi++] = v;
	        }
			
			for(var iii=0; iii<mf.mesh.vertices.Length; iii++)
			{
				// Sources with fewer colors than vertices get defaultColor for the rest, keeping
				// colors aligned with vertices.
				if(mf.mesh.colors.Length <= iii)
				{
				colors[ci++] = defaultColor;
				}
				else
				colors[ci++] = mf.mesh.colors[iii];
			}
			
			
	
			foreach(var n in mf.mesh.normals) normals[ni++] = n;
			
			foreach(var uv in mf.mesh.uv)
			{
				uvs[ui].x = uv.x / tileCount.x;
				uvs[ui].y = uv.y / tileCount.y;
				ui++;
			}
			
	        bi++;
			
			var c = (MeshRenderer)mf.GetComponent(typeof(MeshRenderer));
	        if(c) c.enabled = false;
			
	    }
	
	   // Now assign mesh data.
	   me = new Mesh();
		me.name = gameObject.name;
	   me.vertices = vertices;
	   me.normals = normals;
	   me.boneWeights = boneWeights;
	   me.uv = uvs;
	   me.triangles = triangles;
	   me.bindposes = bindPoses;
		me.colors = colors;
	
	   myMF = (MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter));
	   if(!myMF) myMF = (MeshFilter)this.gameObject.AddComponent(typeof(MeshFilter));
	   myMF.mesh = me;
		
		mySkinnedMeshRenderer = (SkinnedMeshRenderer)this.gameObject.AddComponent(typeof(SkinnedMeshRenderer));
		mySkinnedMeshRenderer.sharedMesh = myMF.mesh;
		mySkinnedMeshRenderer.bones = bones;
		renderer.material = material;
	
	}
	
	public void PartsOffset(Vector2[] offsets)
	{
		// More offsets than parts makes the call do nothing.
		if(offsets.Length > partIndex.Count)return;
		
		int i=0,j=0;
		
		if(!myMF)
			myMF = (MeshFilter)GetComponent(typeof(MeshFilter));
		
		var uvs = myMF.mesh.uv;
		
		for(i=0; i<offsets.Length; i++)
		{
			if(offsets[i] == Vector2.zero)
			{
				continue;
			}
			for(j=(int)partIndex[i].min; j<partIndex[i].max; j++)
			{
				// Offsets are in tiles: (1,0) with tileCount (4,2) moves the part's u by 0.25, one
				// tile over.
				uvs[j] = uvs[j] + new Vector2(offsets[i].x/tileCount.x, offsets[i].y/tileCount.y);
			}
			// Writing UVs back and reassigning sharedMesh relies on mySkinnedMeshRenderer set by
			// MergeIt.
			myMF.mesh.uv = uvs;
		mySkinnedMeshRenderer.sharedMesh = myMF.mesh;
		}
		
	}
	
	public void OnePartOffset(int index, Vector2 offset)
	{
		if(index > partIndex.Count-1 || offset == Vector2.zero)
		{
			return;
		}
		
	}
}

[System.Serializable]
public class MinMax
{
	/// <summary>
	/// min is inclusive and max exclusive; both are truncated to int when used as UV indices.
	/// </summary>
	public float min;
	public float max;
}
