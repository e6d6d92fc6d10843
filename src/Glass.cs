/*
 * Breaks a unit box mesh into four rigid pieces when a collider on the PlayerCollider layer hits
 * it. The collision handler turns the first contact into mesh-space x/y and hands it to Break.
 * Break reshapes four copies of the mesh in GenMesh, spawns them as physics objects in GenPiece
 * and hides the original. Start must run first, since both steps use the mesh and renderer it
 * caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class Glass : MonoBehaviour
{
    Mesh mesh;
    MeshRenderer meshRenderer;
    Material material;

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        meshRenderer = GetComponent<MeshRenderer>();
        material = meshRenderer.material;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (LayerMask.LayerToName(collision.gameObject.layer).Equals("PlayerCollider"))
        {
            // Only the first contact is used. The offset is stored as a Vector2, which drops z,
            // then divided by local scale, and Break gets its negation, the contact relative to
            // the center. Example: center (0,0,0), contact (1,0.5,0) and scale 4 give hitPos
            // (-1,-0.5) and hitPoint (0.25,0.125,-0.5).
            ContactPoint contact = collision.contacts[0];
            Vector2 hitPos = transform.position - contact.point;//两个物体的距离矢量
            Vector3 point = new Vector3(hitPos.x / transform.localScale.x, hitPos.y / transform.localScale.y, 0.5f);
            Break(-point, contact.point);
        }

    }

    public void Break(Vector3 hitPoint, Vector3 hitPosition)
    {
        Mesh[] meshes = GenMesh(mesh, hitPoint);
        GenPiece(meshRenderer, mesh, meshes, hitPosition);
    }

    /// <summary>
    /// Each piece starts as a full copy of the vertex list, and only coordinates exactly equal to
    /// ±0.5 are moved. Triangles and normals of submesh 0 are reused unchanged for all four meshes.
    /// </summary>
    Mesh[] GenMesh(Mesh mesh, Vector3 hitPoint)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> vertices1 = new List<Vector3>();
        List<Vector3> vertices2 = new List<Vector3>();
        List<Vector3> vertices3 = new List<Vector3>();
        List<Vector3> vertices4 = new List<Vector3>();
        int[] triangles = mesh.GetTriangles(0);
        List<Vector3> normals = new List<Vector3>();

        mesh.GetVertices(vertices);
        mesh.GetNormals(normals);

        foreach (Vector3 vertice in vertices)
        {
            vertices1.Add(vertice);
            vertices2.Add(vertice);
            vertices3.Add(vertice);
            vertices4.Add(vertice);
        }

        List<Vector3>[] pieceVertices = { vertices1, vertices2, vertices3, vertices4 };

        // Both offsets are shared by all four pieces, so their inner edges meet on the same lines.
        float randomX = Random.Range(-0.2f, 0.2f);
        float randomY = Random.Range(-0.2f, 0.2f);

        Vector3[] points = { new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, -0.5f, 0) };

        int i = 0;
        foreach (List<Vector3> v in pieceVertices)
        {
            int j = 0;
            foreach (Vector3 vertice in vertices)
            {
                // Piece i belongs to corner points[i]. That corner's vertices on both faces
                // collapse to the hit point, other vertices on its x plane move to randomX and
                // those on its y plane move to randomY, so the piece keeps the opposite corner.
                // Example for corner (0.5,0.5): vertex (0.5,-0.5,0.5) becomes (randomX,-0.5,0.5).
                if (vertice == new Vector3(points[i].x, points[i].y, 0.5f) || vertice == new Vector3(points[i].x, points[i].y, -0.5f))
                {
                    v[j] = new Vector3(hitPoint.x, hitPoint.y, vertice.z);
                }
                else
                {
                    if (vertice.x == points[i].x)
                    {
                        v[j] = new Vector3(randomX, vertice.y, vertice.z);
                    }
                    if (vertice.y == points[i].y)
                    {
                        v[j] = new Vector3(vertice.x, randomY, vertice.z);
                    }
                }
                j++;
            }
            i++;
        }

        Mesh mesh1 = new Mesh();
        mesh1.SetVertices(vertices1);
        mesh1.SetTriangles(triangles, 0);
        mesh1.SetNormals(normals);

        Mesh mesh2 = new Mesh();
        mesh2.SetVertices(vertices2);
        mesh2.SetTriangles(triangles, 0);
        mesh2.SetNormals(normals);

        Mesh mesh3 = new Mesh();
        mesh3.SetVertices(vertices3);
        mesh3.SetTriangles(triangles, 0);
        mesh3.SetNormals(normals);

        Mesh mesh4 = new Mesh();
        mesh4.SetVertices(vertices4);
        mesh4.SetTriangles(triangles, 0);
        mesh4.SetNormals(normals);

        return new Mesh[] { mesh1, mesh2, mesh3, mesh4 };
    }

    List<GameObject> GenPiece(MeshRenderer meshRenderer, Mesh mesh, Mesh[] meshes, Vector3 hitPosition)
    {
        List<GameObject> pieces = new List<GameObject>();
        // Forces follow mesh order and push each piece along +z and sideways toward the corner it
        // kept. The first mesh keeps (-0.5,-0.5) and gets (-10,-10,50).
        Vector3[] forcePoint = { new Vector3(-10, -10, 50), new Vector3(10, -10, 50), new Vector3(-10, 10, 50), new Vector3(10, 10, 50) };

        int i = 0;
        foreach (Mesh m in meshes)
        {
            GameObject pieceObj = new GameObject("piece");
            pieceObj.transform.SetParent(transform.parent);
            pieceObj.transform.position = transform.position;
            pieceObj.transform.localScale = transform.localScale;

            MeshRenderer newRenderer = pieceObj.AddComponent<MeshRenderer>();
            newRenderer.material = meshRenderer.material;
            MeshFilter newFilter = pieceObj.AddComponent<MeshFilter>();
            newFilter.mesh = m;
            pieces.Add(pieceObj);

            Rigidbody rigidbody = pieceObj.AddComponent<Rigidbody>();
            MeshCollider mCollider = pieceObj.AddComponent<MeshCollider>();
            mCollider.convex = true;

            rigidbody.AddForceAtPosition(forcePoint[i], hitPosition);

            i++;
        }

        // Deactivating the intact glass hides it and stops its collider from starting another
        // break.
        gameObject.SetActive(false);

        return pieces;
    }
}
