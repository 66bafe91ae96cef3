/*
 * Applies this object's rail mask at Start to the cell under it. The mask is merged with the rails
 * already there unless RemoveOtherRails is set, and if the merge isn't a valid mask, this object's
 * mask is used alone. Rails the player painted (madeByUser) start unbuilt. Once the level time
 * reaches BuildDelay they are built, the painted-rail count goes up, deletables are erased in the
 * cells the rails pass through, and the object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

// Rails in the cell under this object: the level's own at once, the player's painted ones laid at BuildDelay.
public class PremadeRails : MonoBehaviour
{
	public bool madeByUser;
	public int Mask;
	public float BuildDelay;
	public bool RemoveOtherRails;

	private Cell _cell;
	private readonly List<Rail> _laying = new List<Rail>();

	void Start()
	{
		_cell = The.Game.World.GetCellAtPoint(transform.position);
		var existing = new List<Rail> { _cell.RailPair.Primary, _cell.RailPair.Secondary };
		int mask = RemoveOtherRails ? Mask : _cell.RailPair.Mask | Mask;
		_cell.RailPair.Mask = Rail.IsMaskValid(mask) ? mask : Mask;
		if (!madeByUser)
		{
			return;
		}
		foreach (Rail rail in new[] { _cell.RailPair.Primary, _cell.RailPair.Secondary })
		{
			// Rails present before the mask was set are kept out, and so are arrow rails, which
			// stay built.
			if (rail != null && !existing.Contains(rail) && !rail.Arrow)
			{
				rail.Built = false;
				_laying.Add(rail);
			}
		}
	}

	void Update()
	{
		if (!madeByUser || The.Game.LevelTime < BuildDelay)
		{
			return;
		}
		_laying.ForEach(rail => rail.Built = true);
		The.Game.PaintedRails++;
		foreach (Cell cell in AffectedCells(_cell, Mask))
		{
			if (cell.deletables.Count > 0)
			{
				The.Game.Eraser.EraseDeletables(cell, false, true, null, true);
			}
		}
		CommonAudio.PutRail();
		The.Game.GridMeshIsDirty = true;
		Destroy(gameObject);
	}

	// The cell, and the two side cells that each diagonal end passes.
	public static IEnumerable<Cell> AffectedCells(Cell cell, int mask)
	{
		var cells = new HashSet<Cell> { cell };
		foreach (int dir in Dir.Split(mask & (Dir.NE | Dir.SE | Dir.SW | Dir.NW)))
		{
			foreach (Cell side in new[] { cell.GetSibling(Dir.RotateLeft(dir, 1)), cell.GetSibling(Dir.RotateRight(dir, 1)) })
			{
				if (side != null)
				{
					cells.Add(side);
				}
			}
		}
		return cells;
	}
}
