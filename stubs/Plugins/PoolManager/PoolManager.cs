// Stand-in for PathologicalGames' PoolManager: PoolManager.Pools holds the SpawnPools by name (a SpawnPool
// registers under its GameObject's name when it wakes, as a pool laid in a scene does). Spawn reuses a despawned
// instance of the prefab or instantiates one under the pool, at the origin; Despawn deactivates it. The instance
// is told "OnSpawned"/"OnDespawned" by BroadcastMessage.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		void Awake() { PoolManager.Pools[name] = this; }

		void OnDestroy()
		{
			SpawnPool pool;
			if (PoolManager.Pools.TryGetValue(name, out pool) && pool == this) PoolManager.Pools.Remove(name);
		}

		public Transform Spawn(Transform prefab)
		{
			despawned.RemoveAll(t => !t);
			Transform instance = despawned.Find(t => prefabOf[t] == prefab);
			if (instance != null)
			{
				despawned.Remove(instance);
			}
			else
			{
				instance = Instantiate(prefab, transform);
				prefabOf[instance] = prefab;
			}
			instance.position = Vector3.zero;
			instance.rotation = Quaternion.identity;
			instance.gameObject.SetActive(true);
			instance.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (!prefabOf.ContainsKey(instance))
			{
				Debug.LogError(instance.name + " is not part of the pool " + name);
				return;
			}
			if (despawned.Contains(instance)) return;
			instance.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}
	}
}
