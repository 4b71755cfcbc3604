/*
 * Caches every Mesh under the Resources folder Model/ in a static list and builds car objects from
 * it. A mesh's name is its key: Getindex maps a name to its list position, and CreModel loads a
 * texture with the same name and names the new object after the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mesh_3dLoader : MonoBehaviour
{
    public static string path = "Model/";
    public static List<Mesh> _Meshlist = new List<Mesh>();

    public static void loadcar()
    {
        _Meshlist.Clear();
        
        foreach (Mesh item in Resources.LoadAll(path, typeof(Mesh)))
        {
            _Meshlist.Add(item);
        }
    }

    public static int GetCount()
    {
        Object[] meshes = Resources.LoadAll(path, typeof(Mesh));
        return meshes.Length;
    }

    /// <summary>
    /// Returns the position of the last mesh with that name, or -1 when none matches or the list is
    /// empty.
    /// </summary>
    public static int Getindex(string name)
    {
        int index = -1;
        for (int i = 0; i < _Meshlist.Count; i++)
        {
            if (_Meshlist[i].name == name)
            {
                index = i;
            }
        }

        return index;
    }

    public static string GetName(int Index)
    {
        return _Meshlist[Index].name;
    }

    /// <summary>
    /// The new object is parented to _post when one is given and reset to its origin with unit
    /// scale. The list is loaded here if still empty, and _index must fall inside it.
    /// </summary>
    public static GameObject CreModel(int _index, Transform _post, Material _matMaster)
    {
        GameObject gen = new GameObject("3dART");
        MeshFilter meshFilter = gen.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = gen.AddComponent<MeshRenderer>();

        if (_post != null) { gen.transform.parent = _post; }
        gen.transform.localScale = Vector3.one;
        gen.transform.localPosition = Vector3.zero;
        gen.transform.localRotation = Quaternion.identity;

        if (_Meshlist.Count == 0)
        {
            loadcar();
        }

        Mesh mesh = _Meshlist[_index];

        meshFilter.mesh = mesh;

        Material material = _matMaster;
        material.shader = _matMaster.shader;

        Texture texture = (Texture)Resources.Load(path + mesh.name, typeof(Texture));

        gen.name = mesh.name;
        meshRenderer.material = material;
        meshRenderer.material.mainTexture = texture;

        return gen;
    }
}
