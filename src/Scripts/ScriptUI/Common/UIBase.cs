/*
 * Builds a one-unit quad centred on the origin from two triangles, with UVs covering the whole
 * texture, and gives it to the MeshFilter.
 */
using UnityEngine;

public class UIBase {

	private MeshRenderer render;
	private Mesh mesh;

	Vector3[] vertex = {
		new Vector3( -0.5f,  0.5f, -0.0f), new Vector3( 0.5f,  0.5f, -0.0f),
		new Vector3( -0.5f,  -0.5f, -0.0f), new Vector3( 0.5f,  -0.5f, -0.0f),
	};

	/// <summary>
	/// v is 0 on the top vertices and 1 on the bottom ones.
	/// </summary>
	Vector2[] uv = {
		new Vector2( 0, 0 ), new Vector2( 1, 0 ),
		new Vector2( 0, 1 ), new Vector2( 1, 1 ),
	};

	int[] newTriangle = {
		0, 1, 2,
		2, 1, 3,
	};

	public void Init(MeshFilter filter, MeshRenderer r) {
		render = r;
		mesh = new Mesh();
		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.triangles = newTriangle;
		filter.mesh = mesh;
	}

	public void Update() {
	}
}
