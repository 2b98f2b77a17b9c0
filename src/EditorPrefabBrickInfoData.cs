/*
 * Stores serializable prefab records, each pairing a prefab GameObject with an integer type and
 * its materials. PrefabData_Str keeps the materials as name strings, while PrefabData keeps
 * MaterialsInfo entries that pair a transform name with a Material reference. The two public
 * arrays on the component hold these records so Unity can serialize them with the object.
 */
using UnityEngine;
/// <summary>
/// 这个脚本只是储存数据的 考虑到Unity 序列化的问题 因此实际在场景上挂的 用于存储数据的脚本是无法序列化在材质球上的 因此重新保存为序列化的资源 
/// </summary>
public class EditorPrefabBrickInfoData : MonoBehaviour
{
    /// <summary>
    /// 字符串类型
    /// </summary>
    [System.Serializable]
    public class PrefabData_Str
    {

       public GameObject Obj;
       public int Type;
        /// <summary>
        /// 材质球名字
        /// </summary>
       public string[] MaterialNames;
        public PrefabData_Str(GameObject mobj,int mtype,string[] mMs)
        {
            this.Obj = mobj;
            Type = mtype;
            MaterialNames = mMs;
        }
    }

    [System.Serializable]
    /// <summary>
    /// 材质球引用类型
    /// </summary>
    public class MaterialsInfo
    {
        public string TransName;
        public Material Material;
        /// <summary>
        /// The constructor only copies the name and the Material reference; it does not check
        /// either value.
        /// </summary>
        public MaterialsInfo(string mtransName, Material m)
        {
            TransName = mtransName;
            Material = m;
        }
    }

    [System.Serializable]
    public class PrefabData
    {
        public GameObject Obj;
        public int Type;
        public MaterialsInfo[] MaterialsInfos;
        public PrefabData(GameObject mobj, int mtype, MaterialsInfo[] matersinfos)
        {
            this.Obj = mobj;
            Type = mtype;
            MaterialsInfos = matersinfos;
        }
    }



    public PrefabData_Str[] DataString;
    public PrefabData[] DataMaterials;

}
