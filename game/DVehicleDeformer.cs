/*
 * Extends MeshDeformer to remember the MeshFilter it was last set up with, so that mesh can be
 * copied onto another filter when the rider gets off.
 */
using UnityEngine;

public class DVehicleDeformer : MeshDeformer
{
    private MeshFilter currentMesh;
    public void MeshChange(MeshFilter mesh)
    {
        print( "MeshChange" );
        Setup(mesh);
        currentMesh = mesh;
    }
    public void MeshChange_GetOff(MeshFilter mesh)
    {
        if ( currentMesh && mesh )
        {
            mesh.mesh = currentMesh.mesh;
        }
    }
}
