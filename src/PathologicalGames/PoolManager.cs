/*
 * Holds the global pool registry and the hooks used to create and destroy pooled instances.
 * InstanceHandler calls a delegate when one is assigned and otherwise falls back to Unity's
 * Object.Instantiate or Object.Destroy.
 */
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        #region Static Variables
        //使用SpawnPool
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();    //自己写的集合添加方法名称没写 需要通过AddPool添加对象池
        #endregion
    }
    public static class InstanceHandler
        {

        #region Instantiate Functions

        //实例化代理
        public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);     //预设   位置  朝向
        /// <summary>
        /// Assigning this replaces Unity instantiation for every pooled spawn. Because it is a
        /// multicast delegate, only the last handler's return value is used when several are
        /// attached.
        /// </summary>
        public static InstantiateDelegate InstantiateDelegates;

        //实例化指定预设
        internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (InstantiateDelegates != null)
                return InstantiateDelegates(prefab, pos, rot);
            else
                return Object.Instantiate(prefab, pos, rot);
        }

        //销毁实例代理    
        public delegate void DestroyDelegate(GameObject instance);    //不返回任何数据
        public static DestroyDelegate DestroyDelegates;

        //销毁实例
        internal static void DestroyInstance(GameObject instance)
        {
            if (DestroyDelegates != null)
                DestroyDelegates(instance);
            else
                Object.Destroy(instance);
        }
        #endregion
    }
}
