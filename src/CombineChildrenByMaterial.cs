/*
 * Gathers every MeshFilter under this object in Start, groups them by their one shared material,
 * and for each material builds a new child object whose mesh merges that group, then hides the
 * source renderers. CreateCombiners must run after Start, since it reads the captured list.
 * CreateMeshes must run after CreateCombiners, since it walks the groups that call fills.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Combines all children MeshFilters by their <see cref="Material" />.
/// </summary>
public class CombineChildrenByMaterial : MonoBehaviour
{
    List<MeshFilter> meshes;
    /// <summary>
    /// Keyed by material reference, so two children share a group only when they use the same
    /// material asset.
    /// </summary>
    Dictionary<Material, List<CombineItem>> combiners;
    void Start()
    {
        meshes = new List<MeshFilter>(
            GetComponentsInChildren<MeshFilter>()
        );
    }
    void AddToList(CombineItem ci)
    {
        // Renderers with more than one material are left out of every group and stay visible.
        if(ci.renderer.sharedMaterials.Length > 1) {
            Debug.LogWarning("ignoring " + ci.transform.name + ", as it has multiple materials...");
            return;
        }
        Material mat = ci.renderer.sharedMaterial;
        if(!combiners.ContainsKey(mat)) {
            combiners.Add(mat, new List<CombineItem>());
        }
        combiners[mat].Add(ci);
    }
    void CreateCombiners()
    {
        combiners = new Dictionary<Material, List<CombineItem>>();
        int i = 0;
        foreach(MeshFilter mf in meshes) {
            // The running index counts every filter, including ones skipped for having multiple
            // materials, so sorter values can have gaps.
            AddToList(new CombineItem(mf, i++));
        }
    }

    void CreateMeshes()
    {   
        foreach(KeyValuePair<Material, List<CombineItem>> kvp in combiners) {
            GameObject go = new GameObject("combine_for_" + kvp.Key.name);
            go.layer = this.gameObject.layer;
            go.tag = this.gameObject.tag;
            go.transform.parent = this.transform;
            // CombineMeshes bakes each source's localToWorldMatrix into the vertices, so the
            // result is already in world space; the holder sits at the origin with identity
            // rotation so no second offset is applied.
            go.transform.position = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            MeshFilter mf = go.AddComponent<MeshFilter>();
            Renderer r = go.AddComponent<MeshRenderer>();
            r.sharedMaterial = kvp.Key;
            CombineInstance[] cis = new CombineInstance[kvp.Value.Count];
            for(int i = 0; i < kvp.Value.Count; i++) {
                cis[i].mesh = kvp.Value[i].mesh;
                cis[i].transform = kvp.Value[i].transform.localToWorldMatrix;
                // Hiding each source stops its geometry being drawn twice; its GameObject and any
                // collider stay active.
                kvp.Value[i].renderer.enabled = false;
            }
            mf.mesh = new Mesh();
            mf.mesh.CombineMeshes(cis);
        }
    }
}

public class CombineItem
{
    public Mesh mesh;
    public Transform transform;
    public Renderer renderer;
    public Collider collider;
    public int sorter;
    
    public CombineItem(MeshFilter mf, int s)
    {
        mesh = mf.sharedMesh;
        transform = mf.transform;
        renderer = mf.renderer;
        collider = null;
        sorter = s;
    }
    public CombineItem(MeshCollider mc, int s)
    {
        mesh = mc.sharedMesh;
        transform = mc.transform;
        renderer = null;
        collider = mc;
        sorter = s;
    }

    public CombineInstance ToInstance()
    {
        return new CombineInstance { mesh = mesh, transform = transform.localToWorldMatrix };
    }
}
