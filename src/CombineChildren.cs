/*
 * Merges the enabled meshes under this object into one mesh per shared material at startup. Start
 * gathers every MeshFilter, maps each into this object's local space and groups them by material.
 * It then hides the source renderers and builds the results with MeshCombineUtility.Combine. With
 * a single material the mesh goes on this object itself; with several, each material gets its own
 * child object.
 */
using UnityEngine;
using System.Collections;

/// Attach this script as a parent of some game objects. The script will then combine the meshes at startup. This is useful as a performance optimization since it is faster to render one big mesh than many small meshes. See the docs on graphics performance optimization for more info.

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{

	/// This option has a far longer preprocessing time at startup but leads to better runtime performance.
	public bool generateTriangleStrips = true;
	
	void  Start (){
		MeshFilter[] filters  = GetComponentsInChildren<MeshFilter>();	
		// Child world matrices are multiplied by this to land in this object's local space, so the
		// result sits correctly under this transform wherever it is.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// A renderer can list more materials than its mesh has submeshes, and the
					// extra ones reuse the last submesh. For example, three materials on a
					// two-submesh mesh map to submeshes 0, 1 and 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

					// MeshInstance is a struct, so each Add boxes a copy. Changing subMeshIndex on
					// the next material therefore leaves earlier entries unchanged.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}	
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// Hidden so the same geometry is not drawn twice once the combined mesh is shown.
				curRenderer.enabled = false;
			}
		}

		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			if (materialToMesh.Count == 1) {
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
					
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
				
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else {
				// Each material gets a child at identity local transform, because the vertices are
				// already in this object's space.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;		
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);			
			}
		}
	}
}
