/*
 * Computes a world-space box enclosing all child meshes by shifting each mesh's local bounds by
 * its transform position and merging the corners.
 */
using UnityEngine;

public class BoundUntils
{
	public static Bounds Compute(GameObject obj)
	{
		MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>();
		// No meshes gives a default Bounds, centred at zero with zero size.
		if (meshFilters.Length == 0)
		{
			return new Bounds();
		}
		MeshFilter meshFilter = meshFilters[0];
		// Only the position is added, so rotation and scale of each transform do not affect the
		// result.
		Vector3 min = meshFilter.sharedMesh.bounds.min + meshFilter.transform.position;
		Vector3 max = meshFilter.sharedMesh.bounds.max + meshFilter.transform.position;
		for (int i = 1; i < meshFilters.Length; ++i) {
			meshFilter = meshFilters[i];
			Vector3 localMin = meshFilter.sharedMesh.bounds.min + meshFilter.transform.position;
			Vector3 localMax = meshFilter.sharedMesh.bounds.max + meshFilter.transform.position;
			min = MathUtils.Min(min, localMin);
			// Example: corners (0,0,0)-(1,1,0) and (2,-1,0)-(3,0,0) merge to (0,-1,0)-(3,1,0).
			max = MathUtils.Max(max, localMax);
		}
		Bounds bound = new Bounds();
		bound.min = min;
		bound.max = max;
		return bound;
	}
}
