/*
 * Copies skinned meshes from a source model onto a target character and binds each copy to the
 * target's bones by matching bone names. ChangeSkin replaces a single renderer on the rig. The
 * other three methods expect child 0 of the target to hold a second set of meshes and child 1 to
 * contain the rig. They clear both, then build every source renderer twice: once on the rig with
 * the source materials, and once under child 0 with one material loaded from Resources. They
 * differ in deferred versus immediate destruction, and the UI version keeps "SpyVest" and puts its
 * copies on the UI layer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Tool.Extension;
public class ChangeSkinTools
{
    public static void ChangeSkin(Transform target, Transform source)
    {
        ProfilerSample.BeginSample("ChangeSkin");

        // The rig is the parent of the first skinned renderer found under the target, so the
        // target must already have one.
        target = target.GetComponentInChildren<SkinnedMeshRenderer>().transform.parent;

        Transform[] targBones;
        //清除旧的
        GameObject oldskin = target.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
        //添加新的
        SkinnedMeshRenderer source_skin = source.GetComponentInChildren<SkinnedMeshRenderer>();
        string skin_name = source_skin.name;
        // The old renderer was captured above, before this object existed, so that lookup cannot
        // return the new one.
        GameObject skin = new GameObject
        {
            name = skin_name,
            transform = { parent = target }
        };
        skin.transform.SetAsFirstSibling();
        skin.transform.localPosition = source_skin.transform.localPosition;
        skin.transform.localRotation = source_skin.transform.localRotation;
        SkinnedMeshRenderer renderer = skin.AddComponent<SkinnedMeshRenderer>();

        // The search list holds the rig and all its descendants, including both the old skin
        // object and the new empty one.
        targBones = target.GetComponentsInChildren<Transform>();
        List<Transform> transList = new List<Transform>();
        // Bones must line up index for index with the source mesh's bone weights, so each source
        // bone takes the first rig transform with the same name. For source bones Hips and Spine
        // this yields the rig's Hips and Spine in that order. A source bone with no match adds no
        // entry.
        foreach (Transform bone in source_skin.bones)
        {
            foreach (Transform Targbone in targBones)
            {
                if (Targbone.name == bone.name)
                {
                    transList.Add(Targbone);
                    break;
                }
            }
        }
        // The mesh asset is shared with the source rather than duplicated, so both renderers draw
        // the same mesh.
        renderer.sharedMesh = source_skin.sharedMesh;
        renderer.bones = transList.ToArray();
        renderer.materials = source_skin.sharedMaterials;




        // Removed at once, so the rig holds only the new renderer when this method returns.
        Object.DestroyImmediate(oldskin);

        ProfilerSample.EndSample();
    }

    public static void ChangeSkinMonster(Transform target, Transform source)
    {
        Transform Zhuanshen = target.GetChild(0);
        target = target.GetChild(1).GetComponentInChildren<SkinnedMeshRenderer>().transform.parent;

        // Since these objects stay until the frame ends, they are still in the hierarchy when the
        // bone search below runs.
        target.GetComponentsInChildren<SkinnedMeshRenderer>().ToList().ForEach(
            obj =>
            {
                // This destroys the renderers' GameObjects, at the end of the frame.
                Object.Destroy(obj.gameObject);
            }
        );

        SkinnedMeshRenderer[] sourceSkins = source.GetComponentsInChildren<SkinnedMeshRenderer>();
        // A forward loop works here because deferred destruction leaves the child count unchanged
        // during the loop.
        for (int i = 0; i < Zhuanshen.childCount; i++)
        {
            Object.Destroy(Zhuanshen.GetChild(i).gameObject);
        }
        // Pass 0 builds the copies on the rig with the source materials; pass 1 builds the same
        // copies under child 0 with a single material from Resources.
        for (int j = 0; j < 2; j++)
        {

            for (int i = 0; i < sourceSkins.Length; i++)
            {
                SkinnedMeshRenderer source_skin = sourceSkins[i];
                string skin_name = source_skin.name;
                GameObject skin = new GameObject();
                skin.name = skin_name;
                if (j == 0)
                {
                    skin.transform.parent = target;
                }
                else
                {
                    skin.transform.parent = Zhuanshen;
                }
                skin.transform.SetAsFirstSibling();
                skin.transform.localPosition = source_skin.transform.localPosition;
                skin.transform.localRotation = source_skin.transform.localRotation;
                SkinnedMeshRenderer renderer = skin.AddComponent<SkinnedMeshRenderer>();

                // Bones are always taken from the rig, even for the copies under child 0, so both
                // sets deform with the same skeleton.
                Transform[] targBones = target.GetComponentsInChildren<Transform>();
                List<Transform> transList = new List<Transform>();
                foreach (Transform bone in source_skin.bones)
                {
                    foreach (Transform Targbone in targBones)
                    {
                        if (Targbone.name == bone.name)
                        {
                            transList.Add(Targbone);
                            break;
                        }
                    }
                }
                renderer.sharedMesh = source_skin.sharedMesh;
                renderer.bones = transList.ToArray();
                if (j == 0)
                {
                    renderer.materials = source_skin.sharedMaterials;
                }
                else
                {
                    // The material is loaded from Resources again for each renderer and fills a
                    // single material slot.
                    renderer.material = Resources.Load<Material>("Material/baikuai");
                }
            }
         }
    }

    /// <summary>
    /// Existing renderers under the rig and the children of child 0 are removed before both sets
    /// are rebuilt.
    /// </summary>
    public static void ChangeSkinPlayer(Transform target, Transform source)
    {

        Transform Zhuanshen = target.GetChild(0);
        target = target.GetChild(1).GetComponentInChildren<SkinnedMeshRenderer>().transform.parent;
        // Immediate destruction removes the old renderers before the bone search below, unlike the
        // deferred removal in ChangeSkinMonster.
        target.GetComponentsInChildren<SkinnedMeshRenderer>().ToList().ForEach(obj => Object.DestroyImmediate(obj.gameObject));
        SkinnedMeshRenderer[] sourceSkins = source.GetComponentsInChildren<SkinnedMeshRenderer>();
        // Iterates backwards because DestroyImmediate removes each child at once. Counting upward
        // from 0 over three children would destroy the first, shift the others down, and leave one
        // behind.
        for (int i = Zhuanshen.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(Zhuanshen.GetChild(i).gameObject);
        }
        for (int j = 0; j < 2; j++)
        {
           
        for (int i = 0; i < sourceSkins.Length; i++)
        {
            SkinnedMeshRenderer source_skin = sourceSkins[i];
            string skin_name = source_skin.name;
            GameObject skin = new GameObject();
            skin.name = skin_name;
            if (j == 0)
            {
                skin.transform.parent = target;
            }
            else
            {
                skin.transform.parent = Zhuanshen;
            }          
                skin.transform.SetAsFirstSibling();
            skin.transform.localPosition = source_skin.transform.localPosition;
            skin.transform.localRotation = source_skin.transform.localRotation;
            SkinnedMeshRenderer renderer = skin.AddComponent<SkinnedMeshRenderer>();

            Transform[] targBones = target.GetComponentsInChildren<Transform>();
            List<Transform> transList = new List<Transform>();
            foreach (Transform bone in source_skin.bones)
            {
                foreach (Transform Targbone in targBones)
                {
                    if (Targbone.name == bone.name)
                    {
                        transList.Add(Targbone);
                        break;
                    }
                }
            }
            renderer.sharedMesh = source_skin.sharedMesh;
            renderer.bones = transList.ToArray();
            if (j == 0)
            {
                renderer.materials = source_skin.sharedMaterials;
            }
            else
            {
                renderer.material = Resources.Load<Material>("Material/hongkuai");
            }
            }
        }
    }

    public static void ChangeSkinPlayerUI(Transform target, Transform source)
    {

        Transform Zhuanshen = target.GetChild(0);
        target = target.GetChild(1).GetComponentInChildren<SkinnedMeshRenderer>().transform.parent;
        /// 清除旧的
        target.GetComponentsInChildren<SkinnedMeshRenderer>().ToList().ForEach(
            obj =>
            {
                // Renderers named "SpyVest" stay on the rig; every other skinned renderer under it
                // is destroyed.
                if (obj.gameObject.name != "SpyVest")
                {
                    // The renderer's GameObject is removed from the rig with it.
                    Object.DestroyImmediate(obj.gameObject);
                }
            }
        );

        SkinnedMeshRenderer[] sourceSkins = source.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = Zhuanshen.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(Zhuanshen.GetChild(i).gameObject);
        }
        for (int j = 0; j < 2; j++)
        {
            
            for (int i = 0; i < sourceSkins.Length; i++)
            {
                SkinnedMeshRenderer source_skin = sourceSkins[i];
                string skin_name = source_skin.name;
                GameObject skin = new GameObject();
                skin.name = skin_name;
                if (j == 0)
                {
                    skin.transform.parent = target;
                }
                else
                {
                    skin.transform.parent = Zhuanshen;
                }
                skin.transform.SetAsFirstSibling();
                skin.transform.localPosition = source_skin.transform.localPosition;
                skin.transform.localRotation = source_skin.transform.localRotation;
                SkinnedMeshRenderer renderer = skin.AddComponent<SkinnedMeshRenderer>();

                Transform[] targBones = target.GetComponentsInChildren<Transform>();
                List<Transform> transList = new List<Transform>();
                foreach (Transform bone in source_skin.bones)
                {
                    foreach (Transform Targbone in targBones)
                    {
                        if (Targbone.name == bone.name)
                        {
                            transList.Add(Targbone);
                            break;
                        }
                    }
                }
                renderer.sharedMesh = source_skin.sharedMesh;
                renderer.bones = transList.ToArray();
                // Both the rig copy and the child 0 copy are put on the layer named "UI".
                renderer.gameObject.layer = LayerMask.NameToLayer("UI");
                if (j == 0)
                {
                    renderer.materials = source_skin.sharedMaterials;
                }
                else
                {
                    renderer.material = Resources.Load<Material>("Material/hongkuai");
                }
            }
        }
    }
}
