/*
 * Merges the meshes under this object into one mesh per material when the scene starts. Start
 * groups each enabled child mesh by shared material, hands each group to
 * MeshCombineUtility.Combine, and hides the source renderers.
 */
using UnityEngine;
using System.Collections;
using System;


[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{

	public bool generateTriangleStrips = true;


	void Start()
	{
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		
		for (int i = 0; i < filters.Length; i++)
		{
			MeshFilter filter = filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();

			instance.mesh = filter.sharedMesh;


			if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
			{
				// The child's local-to-world matrix followed by this object's world-to-local
				// matrix puts combined vertices in this object's space, so they render where the
				// children were.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;

				for (int m = 0; m < materials.Length; m++)
				{
				
					// Clamps to the last submesh when a renderer has more materials than its mesh
					// has submeshes: three materials on a two-submesh mesh map m = 2 to submesh 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

						ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null){
						objects.Add(instance);
						}
						else
						{
							objects = new ArrayList ();
							objects.Add(instance);
							materialToMesh.Add(materials[m], objects);
						}
				
				}

					// Hidden so the child's geometry is not drawn twice alongside the combined
					// mesh.
					curRenderer.enabled = false;

				}
			}



		foreach(DictionaryEntry de in materialToMesh)
				
		{
			

			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

				// With a single material the result goes on this object itself; otherwise each
				// material gets its own new child object.
				if (materialToMesh.Count == 1)
			{
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));

				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;

				renderer.enabled = true;
			}
			else
			{
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				// An identity local transform makes the child's space equal this object's space,
				// which the instance matrices target.
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;

				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");

				go.renderer.material = (Material)de.Key;

				MeshFilter combinedFilter = (MeshFilter)go.GetComponent(typeof(MeshFilter));

				combinedFilter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}

		}
	}
}
