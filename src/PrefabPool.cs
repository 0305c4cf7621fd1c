using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker
{
    /// <summary>
    /// Keeps copies of one prefab under this object. Despawned copies are deactivated and reused
    /// before new ones are made, and spawned copies are kept in spawn order.
    /// </summary>
    public class PrefabPool : MonoBehaviour
    {
        public GameObject prefab;

        private readonly List<GameObject> spawned = new List<GameObject>();
        private readonly Queue<GameObject> despawned = new Queue<GameObject>();

        public T Spawn<T>()
        {
            GameObject instance = despawned.Count > 0 ? despawned.Dequeue() : Instantiate(prefab, transform);
            instance.SetActive(true);
            spawned.Add(instance);
            return instance.GetComponent<T>();
        }

        public void DespawnAll()
        {
            foreach (GameObject instance in spawned)
            {
                instance.SetActive(false);
                despawned.Enqueue(instance);
            }
            spawned.Clear();
        }

        public List<T> GetAll<T>()
        {
            return spawned.ConvertAll(instance => instance.GetComponent<T>());
        }
    }
}
