/*
 * Merges the meshes of this object and its children into this object's mesh at start, one submesh
 * each, then hides the sources.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CombineMesh : MonoBehaviour
{
    void Start()
    {
        MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
        Material[] mat = new Material[mrs.Length];
        for (int i = 0; i < mrs.Length; i++)
        {
            mat[i] = mrs[i].sharedMaterial;
        }
        MeshFilter[] mfs = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] cis = new CombineInstance[mfs.Length];
        for (int i = 0; i < mfs.Length; i++)
        {
            cis[i].mesh = mfs[i].sharedMesh;
            cis[i].transform = transform.worldToLocalMatrix * mfs[i].transform.localToWorldMatrix;
            mfs[i].gameObject.SetActive(false);
        }
        transform.GetComponent<MeshRenderer>().sharedMaterials = mat;
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(cis, false);
        // The returned filters include this object's own, so the loop above deactivates this
        // object too; this line turns it back on.
        transform.gameObject.SetActive(true);
    }
}
