/*
 * Caches its PolygonCollider2D and MeshFilter in Start; ExecuteInEditMode makes this also run in
 * the editor.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D), typeof(MeshRenderer), typeof(MeshFilter))]
[ExecuteInEditMode]
public class PolygonMesh2D : MonoBehaviour
{
	protected PolygonCollider2D polygon;

	protected MeshFilter meshFilter;

	int pathIndex;

	public float zPosition;

	private void Start()
	{
		polygon = gameObject.GetComponent<PolygonCollider2D>();
		meshFilter = gameObject.GetComponent<MeshFilter>();
	}
}
