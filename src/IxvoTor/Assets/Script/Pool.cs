/*
 * Pools clones for each source prefab so they can be reused instead of being instantiated and
 * destroyed. Create takes the first idle clone from that prefab's list, or it instantiates one and
 * records which prefab it came from. Recycle shuts an object down at once and queues it, and
 * LateUpdate then files it into its prefab's list or destroys it. Reused clones are queued as well
 * and reactivated in the next Update, where a method named Start is invoked on them through
 * reflection. A single Pool object, created on demand, holds this state behind a static reference.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// Pool is a object pooling component. Tries to give a nice interface and fast performance.
/// There is one Pool per scene and it pools different objects based on their prefabs.
/// Makes it simple to pool different prefabs separately and keeps track automatically of what needs to be pooled.
/// </summary>
public class Pool : MonoBehaviour
{
    private static Pool _instance;

    /// <summary>
    /// Idle objects for each prefab; AddFirst in LateUpdate puts the most recently recycled at the
    /// front.
    /// </summary>
    private Dictionary<UnityEngine.Object, LinkedList<UnityEngine.Object>> _pools = new Dictionary<UnityEngine.Object, LinkedList<UnityEngine.Object>>();
    private LinkedList<UnityEngine.Object> _objectsToWakeUp = new LinkedList<UnityEngine.Object>();
    private LinkedList<UnityEngine.Object> _objectsToPool = new LinkedList<UnityEngine.Object>();
    /// <summary>
    /// Maps each clone this pool instantiated to its prefab; entries stay after reuse, so a clone
    /// can be recycled any number of times.
    /// </summary>
    private Dictionary<UnityEngine.Object, UnityEngine.Object> _prefabsMap = new Dictionary<UnityEngine.Object, UnityEngine.Object>();

    #region Public

    public static GameObject Create (GameObject prefab, Vector3 position, Quaternion rotation)
    {
        LinkedList<UnityEngine.Object> pool = GetPool(prefab);
        
        GameObject obj;
        
        // A reused clone stays inactive until the next Update wakes it; SetParent(null) moves it
        // out from under the pool to the scene root.
        if(pool.Count > 0)
        {
            obj = pool.First.Value as GameObject;
            pool.RemoveFirst();
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.transform.SetParent(null, true);
            _instance._objectsToWakeUp.AddLast(obj);
        }
        else
        {
            obj = Instantiate(prefab, position, rotation) as GameObject;
            _instance._prefabsMap[obj] = prefab;
        }
        return obj;
    }

    public static T Create<T> (T prefab) where T : UnityEngine.Object
    {
        GameObject go = prefab as GameObject;
        // Game objects go through the overload above at the prefab's own position and rotation; a
        // reused object that is not a component is returned with no wake-up.
        if(go) return Create(go, go.transform.position, go.transform.rotation) as T;
        LinkedList<UnityEngine.Object> pool = GetPool(prefab);
        if(pool.Count > 0)
        {
            T obj = pool.First.Value as T;
            pool.RemoveFirst();
            Component component = obj as Component;
            if(component)
            {
                component.transform.SetParent(null, true);
                _instance._objectsToWakeUp.AddLast(obj);
            }
            return obj;
        }
        T clone = Instantiate(prefab) as T;
        _instance._prefabsMap[clone] = prefab;
        return clone;
    }

    public static void Recycle (UnityEngine.Object obj)
    {
        if(obj)
        {
            if(_instance)
            {
                // Dropping it from the wake-up queue keeps an object reused and recycled in the
                // same frame from being reactivated.
                _instance._objectsToWakeUp.Remove(obj);
                _instance._objectsToPool.AddLast(ShutDown(obj));
            }
            else
            {
                Destroy(obj);
            }
        }
    }

    #endregion

    #region MonoBehaviour

    void Update()
    {
        if(_objectsToWakeUp.Count > 0)
        {
            // The queue is swapped for a fresh list before iterating, so Start methods that create
            // objects add to the new list, woken next frame, without changing the list being
            // enumerated.
            LinkedList<UnityEngine.Object> objs = _objectsToWakeUp;
            _objectsToWakeUp = new LinkedList<UnityEngine.Object>();
            foreach(UnityEngine.Object obj in objs)
            {
                WakeUp(obj);
            }
        }
    }

    void LateUpdate()
    {
        if(_objectsToPool.Count > 0)
        {
            LinkedList<UnityEngine.Object> objs = _objectsToPool;
            _objectsToPool = new LinkedList<UnityEngine.Object>();
            foreach(UnityEngine.Object obj in objs)
            {
                UnityEngine.Object poolPrefab;
                // Objects not created by the pool, or whose prefab has no list, are destroyed
                // instead.
                if(_prefabsMap.TryGetValue(obj, out poolPrefab))
                {
                    LinkedList<UnityEngine.Object> pool = GetPool(poolPrefab, false);
                    if(pool != null)
                    {
                        pool.AddFirst(obj);
                        continue;
                    }
                }
                Destroy(obj);
            }
        }
    }

    void OnDestroy()
    {
        foreach(KeyValuePair<UnityEngine.Object, LinkedList<UnityEngine.Object>> pair in _pools)
        {
            foreach(UnityEngine.Object obj in pair.Value)
            {
                Destroy(obj);
            }
        }
        _instance = null;
    }

    #endregion

    #region Private

    private static void CheckInstance()
    {
        if(!_instance)
        {
            _instance = new GameObject("Pool").AddComponent<Pool>();
        }
    }

    private static LinkedList<UnityEngine.Object> GetPool(UnityEngine.Object prefab, bool autoCreate = true)
    {
        // Returns null for a null or destroyed prefab, and also when autoCreate is false and the
        // prefab has no list yet.
        if(!prefab) return null;
        
        CheckInstance();
        
        LinkedList<UnityEngine.Object> pool;
        if(!_instance._pools.TryGetValue(prefab, out pool) && autoCreate)
        {
            pool = new LinkedList<UnityEngine.Object>();
            _instance._pools[prefab] = pool;
        }
        return pool;
    }

    private static UnityEngine.Object WakeUp (UnityEngine.Object obj)
    {
        GameObject go = obj is Component ? (obj as Component).gameObject : obj as GameObject;
        if(go)
        {
            go.SetActive(true);
            CallMethod(go, "Start", null);
        }
        return obj;
    }

    private static UnityEngine.Object ShutDown (UnityEngine.Object obj)
    {
        GameObject go  = obj as GameObject;
        if(!go)
        {
            Component component = obj as Component;
            if(component)
            {
                go = component.gameObject;
            }
        }
        if(go)
        {
            // With worldPositionStays false and the position zeroed, idle objects sit under the
            // Pool object at the origin; deactivation comes before Stop is called.
            go.transform.SetParent(_instance.transform, false);
            go.transform.position = Vector3.zero;
            go.SetActive(false);
            CallMethod(go, "Stop", null);
        }
        return obj;
    }

    private static void CallMethod (GameObject gameObject, string name, object[] parameters = null)
    {
        // Every MonoBehaviour on the object and on all its descendants, active or not, has the
        // named instance method invoked, public or private, if its type has one; null parameters
        // call a method that takes no arguments.
        foreach(MonoBehaviour component in gameObject.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if(method != null)
            {
                method.Invoke(component, parameters);
            }
        }
        foreach(Transform child in gameObject.transform)
        {
            CallMethod (child.gameObject, name, parameters);
        }
    }
    #endregion
}
