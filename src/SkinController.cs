using UnityEngine;

/// <summary>
/// Dresses the model in a role's skin: the mesh Skins/roleID.
/// </summary>
public class SkinController : MonoBehaviour
{
    public MeshFilter meshFilter;

    public void UpdateMesh(int roleID)
    {
        meshFilter.mesh = (Mesh)Resources.Load("Skins/" + roleID, typeof(Mesh));
    }
}
