// Stand-in for PoolManager (PathologicalGames): named pools that clone the prefab registered under a name, keep despawned instances for the next Spawn, and send OnSpawned/OnDespawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key] {
			get {
				SpawnPool pool;
				if (!pools.TryGetValue(key, out pool)) throw new KeyNotFoundException("PoolManager: no pool named '" + key + "'");
				return pool;
			}
		}
		public bool ContainsKey(string poolName) { return pools.ContainsKey(poolName); }

		internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }
		internal void Remove(SpawnPool pool) { SpawnPool p; if (pools.TryGetValue(pool.poolName, out p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName); }
	}

	// 池里的实例挂在池物体下；Despawn 的实例停用后留着，同名的下一次 Spawn 先用它
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		readonly Dictionary<string, List<Transform>> idle = new Dictionary<string, List<Transform>>();
		readonly Dictionary<Transform, string> kinds = new Dictionary<Transform, string>();
		readonly HashSet<Transform> spawned = new HashSet<Transform>();
		readonly Dictionary<string, int> made = new Dictionary<string, int>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = name;
			PoolManager.Pools.Add(this);
		}

		void OnDestroy() { PoolManager.Pools.Remove(this); }

		/// <summary>Registers a prefab under its name; it is made inactive so only its clones run.</summary>
		public void AddPrefab(GameObject prefab)
		{
			prefab.SetActive(false);
			prefabs[prefab.name] = prefab;
		}

		public Transform Spawn(Transform prefab)
		{
			if (!prefabs.ContainsKey(prefab.name)) prefabs[prefab.name] = prefab.gameObject;
			return Spawn(prefab.name);
		}

		public Transform Spawn(string prefabName)
		{
			List<Transform> free;
			Transform inst = null;
			if (idle.TryGetValue(prefabName, out free)) {
				free.RemoveAll(t => t == null);
				if (free.Count > 0) { inst = free[0]; free.RemoveAt(0); }
			}
			if (inst == null) {
				GameObject prefab;
				GameObject go = prefabs.TryGetValue(prefabName, out prefab) && prefab != null ? Instantiate(prefab) : new GameObject(prefabName);
				int n;
				made.TryGetValue(prefabName, out n);
				made[prefabName] = ++n;
				go.name = prefabName + n.ToString("000");
				go.SetActive(false);
				inst = go.transform;
				kinds[inst] = prefabName;
			}
			inst.SetParent(transform, false);
			spawned.Add(inst);
			inst.gameObject.SetActive(true);
			inst.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (instance == null || !spawned.Remove(instance)) {
				Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not spawned from this pool");
				return;
			}
			instance.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.SetParent(transform, true);
			string kind = kinds[instance];
			if (!idle.ContainsKey(kind)) idle[kind] = new List<Transform>();
			idle[kind].Add(instance);
		}

		public bool IsSpawned(Transform instance) { return instance != null && spawned.Contains(instance); }
	}
}
