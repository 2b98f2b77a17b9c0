/*
 * Merges every MeshFilter under the given object into fewer meshes, one group per material name,
 * and removes the source objects. Each source mesh becomes a CombineInstance that carries its
 * world matrix. Sources whose parent has EditorBrichInfo go back to the brick pool as that parent;
 * the rest are destroyed at once. The groups are then rebuilt under a new child named "Combine",
 * split into meshes of at most 2048 sources each, each with the group's material and shadows on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
//拼接材质
public class ConbinMaterials
{
    public static void Combin(GameObject gameObject)
    {
        MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
        Dictionary< string, Material> dicMats = new Dictionary<string, Material>();
        Dictionary<string, List<CombineInstance>> dicMatDatas = new Dictionary<string, List<CombineInstance>>();
        //将原来的对象全部放对应材质的集合中
        for (int i = 0; i < meshFilters.Length; i++)
        {
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = meshFilters[i].sharedMesh;
            // The world matrix is used, so combined vertices land in world coordinates when
            // CombineMeshes applies matrices.
            combineInstance.transform = meshFilters[i].transform.localToWorldMatrix;
            //获取原始数据 
            MeshRenderer meshRenderer = meshFilters[i].GetComponent<MeshRenderer>();        
            Material mat = meshRenderer.sharedMaterial;
            // Materials are keyed by name. Two different materials with the same name share a
            // group and render with whichever one was seen first.
            if (!dicMats.ContainsKey(mat.name))
            {
                dicMats.Add(mat.name, mat);
            }
            if (dicMatDatas.ContainsKey(mat.name))
            {
                dicMatDatas[mat.name].Add(combineInstance);
            }
            else
            {
                List<CombineInstance> combineInstances = new List<CombineInstance>();
                combineInstances.Add(combineInstance);
                dicMatDatas[mat.name] = combineInstances;
            }
            //删除原来的对象
            Transform transform = meshFilters[i].transform.parent;
            // The pool receives the parent object, not the mesh's own GameObject, so a brick is
            // recycled whole.
            EditorBrichInfo bginfo = transform.GetComponent<EditorBrichInfo>();
            if (bginfo != null)
            {
                Singlton<BrickPoolMgr>.Instance.RecycleBrick(bginfo.BrichType, transform.gameObject);
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(meshFilters[i].transform.gameObject);
            }

        }
        GameObject go = new GameObject("Combine");
        go.transform.parent = gameObject.transform;
        //合并新对象
        //1合并前将面数量控制在合理范围内
        foreach (var item in dicMats)
        {
            //有多少个合并对象
            float time = Mathf.Ceil(dicMatDatas[item.Key].Count / 2048f);
            CombineInstance[] combineInstances = dicMatDatas[item.Key].ToArray();
            for (int i = 0; i < time; i++)
            {
                // The end index is inclusive, so the last slice ends at Length - 1 instead of
                // running past the array.
                CombineInstance[] cArr = SplitArray(combineInstances, i * 2048, (i + 1) * 2048 > combineInstances.Length ? combineInstances.Length - 1 : (i + 1) * 2048 - 1);
                GameObject mat_go = new GameObject(item.Key);
                mat_go.transform.parent = go.transform;
                MeshFilter mf = mat_go.AddComponent<MeshFilter>();
                mf.mesh = new Mesh();
                // The first true merges everything into one submesh; the second applies each
                // instance's matrix.
                mf.mesh.CombineMeshes(cArr, true, true);
                MeshRenderer mr = mat_go.AddComponent<MeshRenderer>();
                mr.sharedMaterial = item.Value;
                mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                mr.receiveShadows = true;
            }
        }
        

    }
    public static CombineInstance[] SplitArray(CombineInstance[] Source, int StartIndex, int EndIndex)
    {
        try
        {
            // Both bounds are inclusive, giving EndIndex - StartIndex + 1 items. Indices outside
            // Source throw, and the catch passes the exception on unchanged.
            CombineInstance[] Result = new CombineInstance[EndIndex - StartIndex + 1];
            for (int i = 0; i <= EndIndex - StartIndex; i++)
            {
                Result[i] = Source[i + StartIndex];
            }
            return Result;
        }
        catch (Exception)
        {
            throw;
        }

    }

}
