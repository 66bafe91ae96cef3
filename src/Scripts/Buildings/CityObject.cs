/*
 * Ties a placed building to the cells it covers and animates construction of buildings added
 * during play. Objects present within the first half second of the level register at once. Later
 * ones hide their renderers and clear their cells through the eraser. Half a second later they
 * register and rise out of the ground while a pooled crane animation plays, with the clip chosen
 * by renderer height. OnDestroy clears the City reference from the covered cells. The year range
 * and rare are read by CityManager's filters.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(CellAligned))]
[AddComponentMenu("RV3D/Objects/City Object")]
public class CityObject : MonoBehaviour
{
    /// <summary>
    /// Inclusive bounds of the in-game years in which CityManager may pick this object.
    /// </summary>
    public int startYear = 0;
    public int endYear = 3000;

    /// <summary>
    /// 0 disables the rule; otherwise a same-named object must be more than this many cells away
    /// for this one to be chosen.
    /// </summary>
    public int rare = 0;

    void Start()
    {
        if (The.Game.LevelTime > 0.5f)
        {
            ChangeRendererEnabled(transform, false);
            Build();
        }
        else
        {
            Register();
        }
    }

    /// <summary>
    /// Registers the Deletable first, then marks each covered cell with this object, which
    /// CityManager reads for city detection and rebuild checks.
    /// </summary>
    private void Register()
    {
        var deletable = GetComponent<Deletable>();
        if(deletable)
        {
            deletable.Register();
        }
        foreach(var cell in The.Game.World.GetAffectedCells(gameObject))
        {
            cell.City = this;
        }
    }
    
    /// <summary>
    /// Recurses through the whole child hierarchy.
    /// </summary>
    private void ChangeRendererEnabled(Transform tf, bool enable)
    {
        if(tf.renderer)
        {
            tf.renderer.enabled = enable;
        }
        foreach (Transform child in tf)
        {
            ChangeRendererEnabled(child, enable); 
        }
    }

    private void Build()
    {
        // Cells are cleared right away, but registration waits for the delay below.
        var cells = The.Game.World.GetAffectedCells(gameObject);
        foreach(var cell in cells)
        {
            The.Game.Eraser.ClearCell(cell, false, true, null, false);
        }
        
        Tweener.Delay(0.5f, () =>
        {
            Register();
            string craneAnimation = "Small";
            // A half-height above 2 picks "Large", above 1 picks "Medium"; without a renderer the
            // clip stays "Small".
            if (this.renderer != null)
            {
                if (renderer.bounds.extents.y > 2.0f)
                {
                    craneAnimation = "Large";
                }
                else if (renderer.bounds.extents.y > 1.0f)
                {
                    craneAnimation = "Medium";
                }
            }
            var craneObj = Pool.Create<GameObject>(ResourceRefs.instance.crane);
            craneObj.animation.Rewind(craneAnimation);
            craneObj.animation.Play(craneAnimation);
            craneObj.transform.position = new Vector3(transform.position.x, The.Game.World.TerrainHeight(transform.position), transform.position.z);
            var endPos = transform.position;
            // The rise distance is the full renderer height, or 4 without a renderer.
            var height = renderer != null ? renderer.bounds.extents.y * 2 : 4;
            // The tween runs for the crane clip's length. Its time is mapped to t*2-0.75 through
            // MathUtils.MinMax with bounds 0 and 1, so for example t 0.5 gives 0.25.
            Tweener.Start(craneObj.animation[craneAnimation].length, delegate(float t, Tweener.Info info)
            {
                // The building may be destroyed mid-tween, so the transform is checked; the crane
                // is still recycled on the last step.
                if(transform)
                {
                    transform.position = Vector3.Lerp(endPos + Vector3.down * height, endPos, t);
                    if(info.first)
                    {
                        // Renderers come back on the first step, while the building is still
                        // lowered by its height.
                        ChangeRendererEnabled(transform, true);
                    }
                    if(info.last)
                    {
                        transform.position = endPos;
                    }
                }
                if(info.last)
                {
                    Pool.Recycle(craneObj);
                }
            }, (t, s, e, l) => MathUtils.MinMax(0f, t * 2f - 0.75f, 1f), () => The.Game.Paused, null);
        }, null);
    }

    void OnDestroy()
    {
        Stop();
    }

    private void Stop()
    {
        var cells = The.Game.World.GetAffectedCells(gameObject);
        foreach(var cell in cells)
        {
            cell.City = null;
        }
    }

    private void OnDrawGizmos()
    {
        var bounds = GetComponent<CellAligned>().GetCellsAreaBounds();
        bounds.center = bounds.center + Vector3.up * 0.5f;
        // Flattens the gizmo into a box one unit tall, from the bounds center height upward.
        bounds.extents = new Vector3(bounds.extents.x, 0.5f, bounds.extents.z);
        Gizmos.color = new Color(1, 1, 0, 0.3f);
        Gizmos.DrawCube(bounds.center, bounds.size);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(bounds.center, bounds.size);
    }
}
