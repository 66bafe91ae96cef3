/*
 * Runs worker delegates on their own threads and hands their results back on Unity's main thread.
 * Start registers an Info under an increasing id and starts the thread. The worker's done callback
 * only marks that Info under a lock. Update polls the shared dictionary each frame, runs timeout
 * callbacks for overdue unfinished work and result callbacks for finished work, then removes each
 * of those entries through Stop.
 */
using UnityEngine;
using System;

public class Threading : MonoBehaviour
{
    public delegate void Worker(Action<object> done);

    /// <summary>
    /// Start hands out ids from 0 upward and never returns this value.
    /// </summary>
    public const int InvalidId = -1;

    protected int _id;
    protected System.Collections.Generic.Dictionary<int, Info> _threads = new System.Collections.Generic.Dictionary<int, Info>();

    private static Threading _instance;

    protected class Info
    {
        public int id;
        public Action<object> callback;
        public System.Threading.Thread thread;
        public bool done;
        public object result;
        public DateTime? timeout;
        public Action timeoutCallback;
    }

    public static int Start(
        Worker worker,
        Action<object> callback,
        TimeSpan? timeout = null,
        Action timeoutCallback = null)
    {
        if (_instance == null)
        {
            // AddComponent runs Awake, which also assigns _instance.
            _instance = new GameObject("Threading").AddComponent<Threading>();
        }
        int id = _instance._id++;
        Info info = new Info()
        {
            id = id,
            callback = callback,
            thread = new System.Threading.Thread(() => {
                worker((result) => {
                    _instance.Done(id, result);
                });
            })
        };

        if (timeout != null)
        {
            // The deadline is in wall-clock local time.
            info.timeout = DateTime.Now + timeout.Value;
            info.timeoutCallback = timeoutCallback;
        }

        lock (_instance._threads) _instance._threads[id] = info; // the workers' Done reads it
        info.thread.Start();
        return id;
    }

    public static void Stop(int threadId)
    {
        Info info;
        // Unknown or already removed ids are ignored; a thread that is still running is aborted,
        // including a worker that called done and kept going.
        lock (_instance._threads)
        if (_instance._threads.TryGetValue(threadId, out info))
        {
            if (info.thread.IsAlive)
            {
                info.thread.Abort();
            }
            _instance._threads.Remove(threadId);
        }
    }

    protected void Done(int threadId, object result)
    {
        Info info;
        // Runs on the worker thread; a result for an id that Stop has already removed is dropped.
        lock (_instance._threads)
        if (_instance._threads.TryGetValue(threadId, out info))
        {
            info.done = true;
            info.result = result;
        }
    }

    protected virtual void Awake()
    {
        _instance = this;
    }

    protected virtual void OnDestroy()
    {
        // Keys are copied first because Stop removes entries.
        foreach (var threadId in new System.Collections.Generic.List<int>(_threads.Keys))
        {
            Stop(threadId);
        }
        _instance = null;
    }

    protected void Update()
    {
        System.Collections.Generic.List<Info> doneList = new System.Collections.Generic.List<Info>();
        System.Collections.Generic.List<Info> timeoutList = new System.Collections.Generic.List<Info>();
        DateTime now = DateTime.Now;

        // The lock is held only while entries are sorted into lists; callbacks and Stop run after
        // it is released, because Stop removes from the dictionary being enumerated.
        lock (_threads)
        foreach (var pair in _threads)
        {
            // A finished entry is never timed out, even when it is past its deadline.
            if (pair.Value.done)
            {
                doneList.Add(pair.Value);
            }
            else if (pair.Value.timeout != null && pair.Value.timeout.Value < now)
            {
                timeoutList.Add(pair.Value);
            }
        }

        // Timed-out entries are handled first, and their result callback is never called.
        foreach (var info in timeoutList)
        {
            if (info.timeoutCallback != null)
            {
                info.timeoutCallback();
            }
            Stop(info.id);
        }

        foreach (var info in doneList)
        {
            info.callback(info.result);
            Stop(info.id);
        }
    }
}
