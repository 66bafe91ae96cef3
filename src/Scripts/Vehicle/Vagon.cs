/*
 * Drives one train car that sits in a linked chain with its neighbours, is placed by SetPosition
 * and is reused through the pool. Start and Stop both return it to a hidden, uncrashed state,
 * putting back original materials and recycling any explosion left from an earlier crash. A crash
 * spreads backward along the chain: each frame, an uncrashed car whose previous car has crashed
 * crashes itself. A trigger contact with another visible train or car is reported to the owning
 * Train. A crash makes the car physical, swaps in a tint material, darkens and fades it, then
 * returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vagon : MonoBehaviour
{
    /// <summary>
    /// Seconds spent darkening after a crash; the fade-out then runs for CrashedRemoveTime minus
    /// this, 1.3 s, so the whole sequence spans 2 s of tween time.
    /// </summary>
    private const float CrashedTintTime = 0.7f;
    private const float CrashedRemoveTime = 2f;

    public VagonType vagonType;
    
    //! Length of vagon
    public float length = 2.3f;
    //! Vagon pivot offset
    public Vector3 pivotOffset = new Vector3(0,0.1f,0);

    public Train Train
    {
        get; set;
    }

    public bool Crashed
    {
        get
        {
            return _crashed;
        }
    }

    public bool Hidden
    {
        get
        {
            return _hidden;
        }
    }

    /// <summary>
    /// Neighbours in the chain; LinkToVagon sets both sides, while UnlinkNext clears only this
    /// side.
    /// </summary>
    protected Vagon _prev;
    protected Vagon _next;

    protected float _position;
    protected bool _reverseDirection;

    protected bool _hidden = true;
    protected bool _crashed;
    protected bool _arrived;

    private GameObject _explosion;

    /// <summary>
    /// Original materials in the depth-first order Tint visits them; it is non-null only between a
    /// crash and the restore, and UnTint must walk the same hierarchy in the same order for each
    /// Dequeue to match.
    /// </summary>
    private Queue<Material> _materailsDump;

    protected virtual void Start()
    {
        Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            rigidbody = gameObject.AddComponent<Rigidbody>();    
        }
        // A kinematic trigger body lets contacts raise OnTriggerEnter without physics moving the
        // car; Crash later turns both settings off.
        rigidbody.isKinematic = true;
        gameObject.collider.isTrigger = true;

        GameObjectPlus.Hide(gameObject);
        _hidden = true;

        if (_materailsDump != null)
        {
            UnTint(gameObject, _materailsDump);
            _materailsDump = null;
        }

        if (_explosion)
        {
            Pool.Recycle(_explosion);
            _explosion = null;
        }
    }

    protected virtual void Stop()
    {
        _prev = null;
        _next = null;
        _position = 0;

        _reverseDirection = false;
        _crashed = false;
        _arrived = false;
        _hidden = true;
        
        if (_materailsDump != null)
        {
            UnTint(gameObject, _materailsDump);
            _materailsDump = null;
        }

        if (_explosion)
        {
            Pool.Recycle(_explosion);
            _explosion = null;
        }
    }

    protected virtual void Update()
    {
        if (!The.Game.Paused)
        {
            FullUpdate();
        }
    }

    protected virtual void FullUpdate()
    {
        // Because this check runs once per frame, a crash moves one car further down the _next
        // chain each frame.
        if (_prev != null && _prev._crashed && !_crashed)
        {
            Crash();
        }
    }

    public void SetPosition(Vector3 position, Vector3 forward)
    {
        GameObjectPlus.Show(gameObject);
        _hidden = false;

        // With the default pivotOffset (0, 0.1, 0) the car is lifted by 0.1; x is never used.
        gameObject.transform.position = position + new Vector3(0, pivotOffset.y, 0);
        gameObject.transform.forward = forward;
        // The z offset goes along the new facing, so forward must already be set by this point.
        gameObject.transform.position += pivotOffset.z*gameObject.transform.forward;

        gameObject.transform.Rotate(-90, 0, 0);
    }

    public void LinkToVagon(Vagon vagon)
    {
        _prev = vagon;
        if (vagon != null)
        {   
            vagon._next = this;
        }
    }

    public void UnlinkNext()
    {
        _next = null;
    }

    protected virtual void Crash(Train other = null)
    {
        // This guard keeps the explosion, the impulse and the tweens from being created twice.
        if (_crashed)
        {
            return;
        }

        _crashed = true;
        collider.isTrigger = false;

        _explosion = Pool.Create(ResourceRefs.instance.explosion, gameObject.transform.position, Quaternion.identity);
        _explosion.transform.SetParent(gameObject.transform, true);

        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        // Each component is uniform in [-1, 1], and after normalizing, the push is 100 in a random
        // direction.
        rb.AddForce(100.0f * new Vector3(Random.value * 2f - 1f, Random.value * 2f - 1f, Random.value * 2f - 1f)
                      .normalized);


        _materailsDump = new Queue<Material>();
        Tint(gameObject, _materailsDump);
        
        // Brightness is 1 - t, floored at 0.2: t = 0.5 gives grey 0.5, and t = 0.9 gives 0.2. The
        // last step starts a second tween that fades alpha from 1 to 0 at grey 0.2, then restores
        // the materials and recycles the explosion and the car itself.
        Tweener.Start(CrashedTintTime, (t, info) =>
                                {
                                    float value = Mathf.Max(0.2f, 1-t);
                                    Utils.ChangeColor(gameObject, new Color(value, value, value, 1f));

                                    if (info.last)
                                    {
                                        Tweener.Start(CrashedRemoveTime - CrashedTintTime,
                                                      (tt, iinfo) =>
                                                          {
                                                              Utils.ChangeColor(
                                                                  gameObject, new Color(0.2f, 0.2f, 0.2f, 1-tt));

                                                              if (iinfo.last)
                                                              {
                                                                  if (_materailsDump != null)
                                                                  {
                                                                      UnTint(gameObject, _materailsDump);
                                                                      _materailsDump = null;
                                                                  }
                                                                  
                                                                  if (_explosion)
                                                                  {
                                                                      Pool.Recycle(_explosion);
                                                                      _explosion = null;
                                                                  }

                                                                  Pool.Recycle(gameObject);
                                                              }
                                                          }, null, new Tweener.Waiter(() => The.Game.Paused), null);
                                    }
                                }, null, new Tweener.Waiter(() => The.Game.Paused), null);
    }

    void OnTriggerEnter(Collider collider)
    {
        // Ignores the contact if this car is hidden, the other object's renderer is off, the other
        // car or train is hidden, the train has been received, the other object is an immediate
        // neighbour, or it is neither a Train nor a Vagon.
        if (_hidden || (collider.gameObject.renderer != null && !collider.gameObject.renderer.enabled) ||
            (collider.gameObject.GetComponent<Vagon>() && collider.gameObject.GetComponent<Vagon>().Hidden)
            || (collider.gameObject.GetComponent<Train>() && collider.gameObject.GetComponent<Train>().Hidden)
            || Train.Recieved || (_next != null && collider.gameObject == _next.gameObject)
            || (_prev != null && collider.gameObject == _prev.gameObject)
            || (collider.gameObject.GetComponent<Train>() == null && collider.gameObject.GetComponent<Vagon>() == null))
        {
            return;
        }   

        var wagon = collider.gameObject.GetComponent<Vagon>();
        // The value is null when the contact is a Train object itself rather than one of its cars.
        var othrTrain = wagon == null ? null : wagon.Train;

        // The crash goes to the whole train; this car's own state changes only through the train
        // or the per-frame spread from _prev.
        Train.Crash(othrTrain);
    }

    /// <summary>
    /// Walks the hierarchy depth-first. It skips objects that carry a ParticleSystem and swaps each
    /// other renderer for a pooled tint material that keeps the old main texture.
    /// </summary>
    void Tint(GameObject gameObject, Queue<Material> dump)
    {
        if ((gameObject.renderer != null) && (gameObject.GetComponent<ParticleSystem>() == null))
        {
            dump.Enqueue(gameObject.renderer.material);

            var sharedMat = Pool.Create(ResourceRefs.instance.tintMaterial);
            sharedMat.mainTexture = gameObject.renderer.material.mainTexture;

            gameObject.renderer.material = sharedMat;
        }
        foreach (Transform child in gameObject.transform)
        {
            Tint(child.gameObject, dump);
        }
    }

    void UnTint(GameObject gameObject, Queue<Material> dump)
    {
        if ((gameObject.renderer != null) && (gameObject.GetComponent<ParticleSystem>() == null))
        {
            // The pooled tint material goes back to the pool before the queued original is
            // restored.
            Pool.Recycle(gameObject.renderer.material);
            gameObject.renderer.material = dump.Dequeue();
        }
        foreach (Transform child in gameObject.transform)
        {
            UnTint(child.gameObject, dump);
        }
    }

    public Vagon Next
    {
        get { return _next; }
    }

    public Vagon Prev
    {
        get { return _prev; }
    }

    public bool Reversed
    {
        get { return _reverseDirection; }
    }
}
