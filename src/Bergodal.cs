using UnityEngine;

public class Bergodal : MonoBehaviour {
    /*
     * This script modifies the mesh the planet sphere is made of, and then assigns it a mesh collider.
	 * Bergodals are semi-ordered mountains.
	*/

    private struct Point {
        public Vector3 position;
        public int[] neighbours;

        public Point addNeighbour(int n) {
            for (int i = 0; i < neighbours.Length; i++) {
                if (neighbours[i] == n) break;
                if (neighbours[i] == -1) {
                    neighbours[i] = n;
                    break;
                }
            }
            // Returns a copy of the struct, but the neighbours array is shared by reference, so
            // chained calls still write to the vertex's own list.
            return this;
        }

        public float getMinMax(ref Point[] points, bool returnMin) {
            float minMax = position.magnitude;
            for (int i = 0; i < neighbours.Length; i++) {
                if (neighbours[i] == -1) break;
                float length = points[neighbours[i]].position.magnitude;
                if ((returnMin && length < minMax) || (!returnMin && length > minMax)) minMax = length;
            }
            // Widens the range by 0.003 on each side, so a vertex can end slightly outside the
            // span of its neighbours' radii.
            return minMax + (returnMin ? -0.003f : 0.003f);
        }

        public void scramble(ref Point[] points) {
            float mini = getMinMax(ref points, true);
            float maxi = getMinMax(ref points, false);
            // Keeps the direction from the centre and changes only the radius.
            position = position.normalized * (mini + ((maxi - mini) * Random.value));
        }

    }

    /*
     * Modifies the mesh of this game object semi-randomly and then adds a mesh collider
     */
    void Awake() {
        // MeshFilter.mesh gives this object its own mesh instance, so the edits do not change the
        // shared asset.
        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vs = m.vertices;
        Point[] ps = new Point[vs.Length];

        for (int i = 0; i < vs.Length; i++) {
            ps[i].position = vs[i];
            ps[i].neighbours = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        }

        int[] tris = m.triangles;
        for (int i = 0; i < tris.Length; i += 3) {
            ps[tris[i]].addNeighbour(tris[i + 1]).addNeighbour(tris[i + 2]);
            ps[tris[i + 1]].addNeighbour(tris[i]).addNeighbour(tris[i + 2]);
            ps[tris[i + 2]].addNeighbour(tris[i]).addNeighbour(tris[i + 1]);
        }

		//semi-ordered rough terrain
        for (int i = 0; i < ps.Length; i++)
            ps[i].scramble(ref ps);
        
        //set vertices to modified ones
        for (int i = 0; i < vs.Length; i++) vs[i] = ps[i].position;

        m.vertices = vs;
        // Normals are recalculated after the vertices move, and the collider is added afterwards
        // so it gets the altered shape.
        m.RecalculateNormals();
		
        //add a mesh collider with this mesh
        MeshCollider coll = gameObject.AddComponent<MeshCollider>();
        coll.sharedMesh = m;
    }

}
