/*
 * Builds one mesh from several mesh instances, each with its own transform and submesh. Combine
 * first sizes the output arrays. It then copies vertices, normals, tangents and both UV sets in
 * instance order with a running offset. Finally it appends each instance's indices, shifted by the
 * vertices already written. The result is one joined triangle strip, or a plain triangle list as
 * soon as any instance lacks a strip.
 */
using UnityEngine;

public partial class MeshCombineUtility
{
	/// <summary>
	/// One source mesh to merge: which submesh's indices to take, and the matrix that maps its
	/// vertices into the combined mesh's space.
	/// </summary>
	public struct MeshInstance 
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}
	
	public static Mesh Combine (MeshInstance[] combines, bool generateStrips) {
		int vertexCount = 0;
		int triangleCount = 0;
		int triangleStripCount = 0;
		
		foreach (MeshInstance combine in combines) {
			if (combine.mesh) {
				vertexCount += combine.mesh.vertexCount;

				if (generateStrips) {
					int[] strip = combine.mesh.GetTriangleStrip(combine.subMeshIndex);
					if (strip.Length > 0)
					{
						// Joining strips needs degenerate indices: two when the strip so far has
						// even length, three when it is odd, so the next strip keeps its winding.
						// For example, strips of 5 and 4 give 5 + 3 + 4 = 12 indices.
						if (triangleStripCount != 0) {
							if ((triangleStripCount & 1) == 1)
	                        	triangleStripCount += 3;
	                    	else 
	                        	triangleStripCount += 2;
						}
						triangleStripCount += strip.Length;
					} else {
						// A single instance without a strip switches the whole mesh to a triangle
						// list, whose size is then counted in a second pass.
						generateStrips = false;
					}
				}
				
			}
		}
		
		if (!generateStrips) {
			foreach (MeshInstance combine in combines) {
				if (combine.mesh) {
					triangleCount += combine.mesh.GetTriangles(combine.subMeshIndex).Length;
				}		
			}
		}
		
		Vector3[] vertices = new Vector3[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];
		Vector4[] tangents = new Vector4[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		Vector2[] uv1 = new Vector2[vertexCount];
		int[] triangles = new int[triangleCount];
		int[] triangleStrip = new int[triangleStripCount];

		int offset;
		
		offset = 0;
		foreach (MeshInstance combine in combines) {
			if (combine.mesh)
				Copy (combine.mesh.vertexCount, combine.mesh.vertices, vertices, ref offset, combine.transform);
		}

		offset = 0;
		foreach (MeshInstance combine in combines) {
			if (combine.mesh) {
				// Normals use the inverse transpose of the instance matrix so they stay
				// perpendicular to surfaces under non-uniform scale. CopyNormal then renormalizes
				// them.
				Matrix4x4 transformInvTranspose = combine.transform.inverse.transpose;
				CopyNormal (combine.mesh.vertexCount, combine.mesh.normals, normals, ref offset, transformInvTranspose);
			}		
		}

		offset = 0;
		foreach (MeshInstance combine in combines) {
			if (combine.mesh) {
				Matrix4x4 transformInvTranspose = combine.transform.inverse.transpose;
				CopyTangents(combine.mesh.vertexCount, combine.mesh.tangents, tangents, ref offset, transformInvTranspose);
			}		
		}
			
		offset = 0;
		foreach (MeshInstance combine in combines) {
			if (combine.mesh)
				Copy (combine.mesh.vertexCount, combine.mesh.uv, uv, ref offset);
		}
		
		offset = 0;
		foreach (MeshInstance combine in combines) {
			if (combine.mesh)
				Copy (combine.mesh.vertexCount, combine.mesh.uv1, uv1, ref offset);
		}
		
		// vertexOffset shifts each instance's indices past the vertices of the instances before
		// it, matching the order of the copies above.
		int triangleOffset = 0;
		int vertexOffset = 0;

		foreach (MeshInstance combine in combines) {
			if (combine.mesh) {
				if (generateStrips) {
					int[] strip = combine.mesh.GetTriangleStrip (combine.subMeshIndex);

					if (triangleOffset != 0) {
						if ((triangleOffset & 1) == 1) {
	             	       // Repeats the last index, then the new strip's first index, forming
	             	       // zero-area triangles that bridge the two strips.
	             	       triangleStrip[triangleOffset+0] = triangleStrip[triangleOffset-1];
							triangleStrip[triangleOffset+1] = strip [0] + vertexOffset;
							triangleStrip[triangleOffset+2] = strip [0] + vertexOffset;
							triangleOffset += 3;
						} else {
							triangleStrip[triangleOffset+0] = triangleStrip[triangleOffset-1];
							triangleStrip[triangleOffset+1] = strip [0] + vertexOffset;
							triangleOffset += 2;
						}
					}

					for (int i = 0; i < strip.Length; i++) {
						triangleStrip[i+triangleOffset] = strip[i] + vertexOffset;
					}
					
					triangleOffset += strip.Length;
				} else
				{
					int[] tris = combine.mesh.GetTriangles (combine.subMeshIndex);
					for (int i = 0; i < tris.Length; i++) {
						triangles[i+triangleOffset] = tris[i] + vertexOffset;
					}
					
					triangleOffset += tris.Length;
				}
				
				vertexOffset += combine.mesh.vertexCount;
			}	
		}
		
		Mesh mesh = new Mesh ();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.uv1 = uv1;
		mesh.tangents = tangents;
		if (generateStrips)
			mesh.SetTriangleStrip(triangleStrip, 0);
		else
			mesh.triangles = triangles;
			
		return mesh;
	}

	/// <summary>
	/// Writes src into dst starting at offset, then advances offset by vertexcount rather than
	/// src.Length. If a mesh has no data for an attribute, its slots keep default values and later
	/// meshes still line up.
	/// </summary>
	static void Copy (int vertexcount, Vector3[] src, Vector3[] dst, ref int offset, Matrix4x4 transform) {
		for (int i=0;i<src.Length;i++)
			dst[i+offset] = transform.MultiplyPoint(src[i]);	
		offset += vertexcount;
	}		

	static void CopyNormal (int vertexcount, Vector3[] src, Vector3[] dst, ref int offset, Matrix4x4 transform) {
		for (int i=0;i<src.Length;i++)
			dst[i+offset] = transform.MultiplyVector(src[i]).normalized;
		offset += vertexcount;
	}		
	
	static void Copy (int vertexcount, Vector2[] src, Vector2[] dst, ref int offset) {
		for (int i=0;i<src.Length;i++)
			dst[i+offset] = src[i];
		offset += vertexcount;	
	}

}
