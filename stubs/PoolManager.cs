// Stand-in for PoolManager: named pools of prefabs whose instances are reused after Despawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool
    {
        readonly Transform group;
        readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly List<(string prefab, Transform instance)> instances = new List<(string, Transform)>();

        /// <summary>Spawned instances become children of group.</summary>
        public SpawnPool(Transform group) { this.group = group; }

        public void Add(string name, Transform prefab) => prefabs[name] = prefab;

        /// <summary>Reuses a despawned instance of the prefab, else instantiates one; either way it is active.</summary>
        public Transform Spawn(string prefabName)
        {
            Transform t = instances.FirstOrDefault(i => i.prefab == prefabName && i.instance != null && !i.instance.gameObject.activeSelf).instance;
            if (t == null)
            {
                t = Object.Instantiate(prefabs[prefabName], group);
                instances.Add((prefabName, t));
            }
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform instance) => instance.gameObject.SetActive(false);
    }
}
