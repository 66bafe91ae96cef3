/*
 * Removes deletable objects and rails from city cells, settles their money effect and animates a
 * bulldoser at each erased spot. The erase methods compute a signed amount (penalties negative,
 * rail refunds positive) and pass it to ShowVisual, which changes the money and may queue a
 * bulldoser. Combined calls such as ClearCell erase each part with money and visuals turned off,
 * then show one visual for the total. Update moves each queued bulldoser, recycles it when its
 * time is up and then runs its callback. In erasing mode it also draws the price label under the
 * cursor every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("")]
public class Eraser : MonoBehaviour
{
    public delegate void ObjectsDestroyed(int price);

    /// <summary>
    /// One running bulldoser: pos is the point it swings around, angle its horizontal heading in
    /// radians, startTime the LevelTime it began, and callback runs after it is recycled.
    /// </summary>
    private struct Holder
    {
        public GameObject go;
        public float startTime;
        public Vector3 pos;
        public float angle;
        public System.Action callback;
    }

    /// <summary>
    /// Angular speed of the swing; over the 3 s duration t*3 sweeps 9 radians, about 1.4
    /// back-and-forth cycles.
    /// </summary>
    private const float OBJECT_DESTROYER_FREQ = 3f;
    private const float OBJECT_DESTROYER_DURATION = 3f;

    private GameObject _uiRoot;

    private List<Holder> _holders = new List<Holder>();

    public float MaxDestroyedObjectPrice { get; set; }

    //------------------------------------------------------------------------------------------------

    void Update()
    {
        // The index only advances when an entry is kept, because RemoveAt shifts the next entry
        // into slot i.
        for (int i = 0; i < _holders.Count;)
        {
            Holder h = _holders[i];
            float t = (The.Game.LevelTime - h.startTime);
            // z runs between -1 and 1: at t=0 it is -1, so the object starts one unit behind pos
            // along its heading and first crosses pos when 3t reaches π/2, at about 0.52 s.
            float z = -Mathf.Cos(t * OBJECT_DESTROYER_FREQ);
            h.go.transform.position = h.pos + new Vector3(z * Mathf.Cos(h.angle), 0, z * Mathf.Sin(h.angle));
            if (t > OBJECT_DESTROYER_DURATION)  // remove the blade from the game geometry
            {
                Pool.Recycle(h.go);
                _holders.RemoveAt(i);
                // The callback runs after the entry is removed, so a callback that queues another
                // bulldoser only appends to the list and is picked up by this same loop.
                if (h.callback != null)
                    h.callback();
            }
            else
                ++i;
        }

        if (!The.ZenMode && The.Game.InteractionMode == InteractionMode.ObjectsErasing)
            DrawDeletablesNearCursor(true);
    }

    //------------------------------------------------------------------------------------------------
    #region destroying

    private void ShowBulldoser(Vector3 position, System.Action callback)
    {
        GameObject go = Pool.Create<GameObject>(ResourceRefs.instance.bulldoser);

        // The heading is random and the facing is set once here; the position set here is a
        // placeholder until the next Update places the object relative to pos.
        float angle = Random.value * Mathf.PI * 2f;
        go.transform.position = Vector3.zero;
        go.transform.rotation = Quaternion.LookRotation(new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)));

        _holders.Add(new Holder() { go = go, startTime = The.Game.LevelTime, pos = position, angle = angle, callback = callback });
    }

    /// <summary>
    /// Money is signed, with negative meaning a cost. In zen mode, or when grabMoney is false,
    /// money is untouched and ObjectsDestroyed is not raised. A cost of -50 reaches
    /// ObjectsDestroyed as 50.
    /// </summary>
    public void ShowVisual(Vector3 position, int money, bool grabMoney, bool showBulldoser, System.Action callback)
    {
        if (grabMoney && !The.ZenMode)
        {
            The.Game.Money.Change(money, position);

            if(money < 0 && The.Game.ObjectsDestroyed != null)
                The.Game.ObjectsDestroyed(-money);
        }

        // Without a bulldoser the callback runs at once; with one, Update runs it when the
        // animation ends.
        if (showBulldoser)
            ShowBulldoser(position, callback);
        else if (callback != null)
            callback();
    }

    /// <summary>
    /// When money is taken outside zen mode and the penalty exceeds the current money, nothing is
    /// removed or shown, the callback never runs and 0 is returned. For example, a penalty of 120
    /// with 100 money returns 0. Otherwise the negative penalty is returned.
    /// </summary>
    public int EraseDeletable(Deletable deletable, bool grabMoney, bool showBullodser, System.Action callback, bool byUser)
    {
        if (The.ZenMode || !grabMoney || deletable.penalty <= The.Game.Money.Value)
        {
            ShowVisual(deletable.transform.position, -deletable.penalty, grabMoney, showBullodser, callback);
            deletable.Remove(byUser);

            // hack: to prevent 'big sphere' bug - gird hasn't been updated yet when we check it 
            StartCoroutine(UpdateGrid());

            return -deletable.penalty;
        }
        return 0;
    }

    /// <summary>
    /// Runs as a coroutine on this component, so the dirty flag is set after the current frame
    /// rather than inside the removal call.
    /// </summary>
    private IEnumerator UpdateGrid()
    {
        yield return new WaitForEndOfFrame();
        The.Game.GridMeshIsDirty = true;
    }

    public int EraseDeletables(Cell cell, bool grabMoney, bool showBulldoser, System.Action callback, bool byUser)
    {
        int money = 0;

        var set = new HashSet<Deletable>(cell.deletables); // copy heap collection

        // Each item is erased with grabMoney false, which skips the affordability check, so all
        // are removed even if the total exceeds current money. Their penalties are then charged
        // once below.
        foreach (Deletable d in set)
            money += EraseDeletable(d, false, false, null, byUser);

        // A bulldoser appears only when something had a price; with a total of 0 the callback
        // still runs immediately.
        ShowVisual(cell.Bounds.center, money, grabMoney, showBulldoser && money != 0, callback);

        return money;
    }

    /// <summary>
    /// Nothing happens and 0 is returned when the rails can't be deleted. The refund is one
    /// railRefund per rail present, minus one when auto-recreation is set. For example, primary and
    /// secondary with a nonzero AutoRecreateMask pay 1 × railRefund.
    /// </summary>
    public int EraseRails(Cell cell, bool grabMonew, bool showBulldoser, System.Action callback)
    {
        int count = 0;
        int money = 0;

        if (cell.RailPair.CanDelete)
        {
            if (cell.RailPair.Primary != null)
                ++count;
            if (cell.RailPair.Secondary != null)
                ++count;

            if (cell.RailPair.AutoRecreateMask != 0)
                --count;

            money = (int)(count * The.Game.config.railRefund);

            // Each neighbour this cell's rail points to is trimmed first, while the mask still
            // holds those directions.
            foreach (int dir in Dir.All)
                if ((cell.RailPair.Mask & dir) == dir)
                    RemoveRailTail(cell.GetSibling(dir), cell);

            cell.RailPair.Mask = 0;

            ShowVisual(cell.Bounds.center, money, grabMonew, showBulldoser, callback);

            if (The.Game.RailRemoved != null)
                The.Game.RailRemoved();
        }

        return money;
    }

    /// <summary>
    /// Drops the bit pointing back at from, but only applies it when the reduced mask exactly
    /// matches the neighbour's primary or secondary rail mask. Otherwise the neighbour is left as
    /// is.
    /// </summary>
    private void RemoveRailTail(Cell cell, Cell from)
    {
        int dir = cell.DirectionToCell(from);
        int mask = cell.RailPair.Mask & (~dir);
        if ((cell.RailPair.Primary != null && cell.RailPair.Primary.Mask == mask) ||
            (cell.RailPair.Secondary != null && cell.RailPair.Secondary.Mask == mask))
            cell.RailPair.Mask = mask;
    }

    /// <summary>
    /// Both parts run without money or visuals, and the net amount is applied once. For example, a
    /// penalty of 30 and a refund of 10 give -20.
    /// </summary>
    public int ClearCell(Cell cell, bool grabMoney, bool showBulldoser, System.Action callback = null, bool byUser = true)
    {
        int money = 0;
        money += EraseDeletables(cell, false, false, null, byUser);
        money += EraseRails(cell, false, false, null);
        ShowVisual(cell.Bounds.center, money, grabMoney, showBulldoser && money != 0, callback);
        return money;
    }

    public int EraseObject(GameObject go, bool grabMoney = false, bool showBulldoser = false, System.Action callback = null, bool byUser = false)
    {
        int money = 0;

        Deletable d = go.GetComponent<Deletable>();
        if (d != null)
            money += EraseDeletable(d, grabMoney, showBulldoser, callback, byUser);
        else
        {
            // Objects without Deletable cost nothing and go straight back to the Pool, but the
            // bulldoser and callback still follow the flags.
            ShowVisual(go.transform.position, 0, grabMoney, showBulldoser, callback);
            Pool.Recycle(go);
        }

        return money;
    }

    //------------------------------------------------------------------------------------------------

    public HashSet<Cell> DrawDeletablesNearCursor(bool showPriceForRails = false)
    {
        // The result holds at most the cell under the cursor, and only when it is inside the build
        // area. The label shows the summed penalty as a negative price. If nothing has a price and
        // rail pricing is asked for, it shows the refund for rails that are not all
        // auto-recreated.
        Vector3 mousePos = Utils.MousePos;

        Vector3 point = Utils.GetPointUnderCursor(mousePos);
        World world = The.Game.World;
        RailPainterUI ui = The.Game.Painter.UI;
        Cell centerCell = world.GetCellAtPoint(point, false);
        HashSet<Cell> cells = new HashSet<Cell>();
        if (centerCell != null)
        {
            Cell cell = world.GetCell(centerCell.X, centerCell.Y);
            int price = 0;
            if (cell != null && !cell.OutOfBuildArea)
            {
                foreach (Deletable d in cell.deletables)
                    price += d.penalty;
                cells.Add(cell);
            }
            if (price > 0)
                ui.DrawCellPriceLabel(cell.Bounds.center, -price);
            else if (showPriceForRails && centerCell.RailPair.Mask != 0 && centerCell.RailPair.AutoRecreateMask != centerCell.RailPair.Mask)
                ui.DrawCellPriceLabel(cell.Bounds.center, (int)The.Game.config.railRefund);
        }
        return cells;
    }

    #endregion
}
