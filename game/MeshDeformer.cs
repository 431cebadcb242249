using UnityEngine;

/// <summary>
/// Dents a vehicle's mesh where hard impacts touch it. Setup picks the mesh the dents are kept in.
/// </summary>
public class MeshDeformer : MonoBehaviour
{
    [SerializeField] private float minImpactSpeed = 3f;
    [SerializeField] private float dentRadius = 0.5f;
    [SerializeField] private float dentDepthPerSpeed = 0.02f;
    [SerializeField] private float maxDentDepth = 0.3f;

    private MeshFilter meshFilter;
    private Mesh deformedMesh;
    private Vector3[] vertices;

    /// <summary>
    /// Reading MeshFilter.mesh gives the filter its own copy, so the dents never reach the shared
    /// asset.
    /// </summary>
    protected void Setup(MeshFilter mesh)
    {
        meshFilter = mesh;
        deformedMesh = mesh.mesh;
        vertices = deformedMesh.vertices;
    }

    void OnCollisionEnter(Collision collision)
    {
        float speed = collision.relativeVelocity.magnitude;
        if (vertices == null || speed < minImpactSpeed)
        {
            return;
        }

        float depth = Mathf.Min(speed * dentDepthPerSpeed, maxDentDepth);
        foreach (ContactPoint contact in collision.contacts)
        {
            Vector3 point = meshFilter.transform.InverseTransformPoint(contact.point);
            for (int i = 0; i < vertices.Length; i++)
            {
                float d = Vector3.Distance(vertices[i], point);
                if (d < dentRadius)
                {
                    // Pushed toward the mesh origin, deepest at the contact and fading to the edge.
                    vertices[i] -= vertices[i].normalized * depth * (1 - d / dentRadius);
                }
            }
        }
        deformedMesh.vertices = vertices;
    }
}
