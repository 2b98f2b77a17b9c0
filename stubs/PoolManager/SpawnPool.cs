// Stand-in for PathologicalGames' PoolManager (SpawnPool, SpawnPoolsDict); the game's own
// src/PathologicalGames/PoolManager.cs declares PoolManager.Pools. A SpawnPool registers itself in
// PoolManager.Pools in Awake under its poolName (its GameObject's name when empty) and leaves it when destroyed.
// Spawn(name) reuses a despawned instance of that name or instantiates the prefab
// Resources.Load<GameObject>("PoolPrefab/<name>") (src/Resources/PoolPrefab/<name>.prefab) under the pool.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        const string PrefabFolder = "PoolPrefab/";
        public string poolName = "";
        /// <summary>Prefab name of every instance made; which are spawned; which wait for reuse.</summary>
        readonly Dictionary<Transform, string> mNames = new Dictionary<Transform, string>();
        readonly HashSet<Transform> mSpawned = new HashSet<Transform>();
        readonly List<Transform> mDespawned = new List<Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            SpawnPoolsDict.Game?.Add(this);
        }

        void OnDestroy()
        {
            SpawnPoolsDict.Game?.Remove(this);
        }

        public Transform Spawn(string prefabName)
        {
            mDespawned.RemoveAll(t => t == null);
            Transform inst = mDespawned.Find(t => mNames[t] == prefabName);
            if (inst != null)
            {
                mDespawned.Remove(inst);
                inst.SetParent(transform, false);
            }
            else
            {
                var prefab = Resources.Load<GameObject>(PrefabFolder + prefabName);
                if (prefab == null)
                {
                    Debug.LogError("SpawnPool " + poolName + ": no prefab " + PrefabFolder + prefabName);
                    return null;
                }
                inst = Instantiate(prefab, transform, false).transform;
                inst.name = prefabName;
                mNames.Add(inst, prefabName);
            }
            mSpawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>Deactivates the instance and keeps it for reuse; it stays under its current parent.</summary>
        public void Despawn(Transform instance)
        {
            if (instance == null || !mSpawned.Remove(instance)) return;
            instance.gameObject.SetActive(false);
            mDespawned.Add(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            return instance != null && mSpawned.Contains(instance);
        }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();
        static FieldInfo mGameField;

        /// <summary>The game's PathologicalGames.PoolManager.Pools (Assembly-CSharp, loaded if need be).</summary>
        internal static SpawnPoolsDict Game => (mGameField ??= FindGameField())?.GetValue(null) as SpawnPoolsDict;

        static FieldInfo FindGameField()
        {
            Type type = Type.GetType("PathologicalGames.PoolManager, Assembly-CSharp");
            if (type == null)
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = assembly.GetType("PathologicalGames.PoolManager")) != null) break;
            return type?.GetField("Pools");
        }

        public SpawnPool this[string poolName]
        {
            get
            {
                if (!mPools.TryGetValue(poolName, out var pool)) throw new KeyNotFoundException("No SpawnPool named " + poolName);
                return pool;
            }
        }

        public bool ContainsKey(string poolName)
        {
            return mPools.ContainsKey(poolName);
        }

        internal void Add(SpawnPool pool)
        {
            mPools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (mPools.TryGetValue(pool.poolName, out var p) && p == pool) mPools.Remove(pool.poolName);
        }
    }
}
