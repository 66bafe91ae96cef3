/*
 * Hides an object and its whole hierarchy on Awake, then polls CanSpawn each physics step. Once it
 * is true, it re-enables everything and removes only this component. Grouped objects wait for the
 * scheduler to report their group spawned; others wait until level time passes delay while the
 * game is unpaused. In zen mode with showWithGroup, Departator and Bridge behaviours are left
 * untouched so they keep running while hidden.
 */
using UnityEngine;

[AddComponentMenu("RV3D/Objects/DelayedObject")]
public class DelayedObject : MonoBehaviour
{
    public int groupId = 0;
    public float delay = 0.0f;
    public bool showWithGroup = true;
    
    void Awake()
    {
        SetEnable(transform, false);
    }

    private void SetEnable(Transform tf, bool enable)
    {
        foreach(var c in tf.gameObject.GetComponents<Behaviour>())
        {
            // Skips itself so FixedUpdate keeps polling while everything else is off.
            if(c != this)
            {
                if(!(showWithGroup && The.ZenMode 
                    && (c is Departator
                    || c is Bridge)))
                {
                    c.enabled = enable;
                }
            }
        }
        if(tf.renderer != null)
        {
            tf.renderer.enabled = enable;
        }
        if(tf.collider != null)
        {
            tf.collider.enabled = enable;
        }
        if(tf.audio != null)
        {
            tf.audio.enabled = enable;
        }
        foreach(Transform child in tf)
        {
            SetEnable(child, enable);
        }
    }

    private void FixedUpdate()
    {
        if(CanSpawn)
        {
            SetEnable(transform, true);
            Destroy(this);
        }
    }

    public bool CanSpawn
    {
        get
        {   
            if(showWithGroup)
            {
                // With no scheduler, a grouped object never spawns.
                return The.Game.DelayedObjectSheduler != null && The.Game.DelayedObjectSheduler.IsGroupSpawned(groupId);
            }
            else
            {
                return this.delay < The.Game.LevelTime && !The.Game.Paused;
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position + Vector3.up, "Timer", false);
    }
}
