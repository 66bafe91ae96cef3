/*
 * Registers a removable scenery object in the deletables set of each grid cell its collider
 * covers. If a covered cell holds rails or a city, or HasRailsOnDirection finds rails in a
 * neighbour, the object is recycled at once instead. Remove sends it back to the pool and, when
 * the player caused it, records statistics and the eraser's highest price. OnDestroy takes it back
 * out of the cells.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("RV3D/Visual/Deletable")]
public class Deletable : MonoBehaviour 
{
	/// <summary>
	/// Cost charged to the player on removal; also compared against the eraser's highest recorded
	/// price.
	/// </summary>
	public int penalty = 100;
	
	public HashSet<Cell> AffectedCells
	{
		get; private set;
	}

	void Start()
	{
		// children of CityObject will be registered by that behaviour
		if (GetComponent<CityObject>() == null)
		{
			Register();
		}
	}

	public void Register()
	{
		AffectedCells = The.Game.World.GetAffectedCells(gameObject);

		bool blocksTrains = false;

		foreach (Cell cell in AffectedCells) 
		{
			// check for rails
			blocksTrains |= (cell.RailPair.Mask != 0);
			// have a city
			blocksTrains |= (cell.City != null);
		}
		
		blocksTrains |= BlocksRails();

		if (blocksTrains) 
		{
			Remove(false);
		}
		else 
		{
			foreach (Cell cell in AffectedCells) 
			{
				cell.deletables.Add(this);
			}
		}
	}

	private bool BlocksRails()
	{
		bool result = false;

		foreach (Cell cell in AffectedCells) 
		{
			result |= (cell.RailPair.Mask != 0);
			result |= HasRailsOnDirection(cell, Dir.N);
			result |= HasRailsOnDirection(cell, Dir.E);
			result |= HasRailsOnDirection(cell, Dir.S);
			result |= HasRailsOnDirection(cell, Dir.W);
		}

		return result;
	}

	/// <summary>
	/// Looks at the neighbour in direction dir and reports whether its rail mask has either of the
	/// bits got by rotating dir three steps left or right; a null neighbour counts as no rail.
	/// </summary>
	private static bool HasRailsOnDirection(Cell cell, int dir)
	{
		Cell sibling = cell.GetSibling(dir);
		if (sibling == null) return false;
		return 
			((sibling.RailPair.Mask & Dir.RotateLeft(dir, 3)) != 0) ||
			((sibling.RailPair.Mask & Dir.RotateRight(dir, 3)) != 0);
	}

	public void Remove(bool byUser)
	{
		SpecialObject s = GetComponent<SpecialObject>();

		if (byUser)
		{
			if (s)
			{
				if (s.type == SpecialObject.Type.Animal)
				{
					SteamStats.AnimalDestroyed();
				}
				else if (s.type == SpecialObject.Type.Tree)
				{
					SteamStats.TreeDestroyed();
				}
			}

			SteamStats.Destroyed(penalty);

			// Keeps the highest penalty of any object the player has removed.
			The.Game.Eraser.MaxDestroyedObjectPrice = Mathf.Max(The.Game.Eraser.MaxDestroyedObjectPrice, penalty);
		}

		Pool.Recycle(gameObject);
	}
	
	void Stop()
	{
		if (AffectedCells != null)
		{
			foreach (Cell cell in AffectedCells)
			{
				cell.deletables.Remove(this);
			}
		}
	}

	private void OnDestroy()
	{
		Stop();
	}

	void OnDrawGizmos()
	{	
		Gizmos.color = new Color(0.3f, 0.3f, 0.3f, 0.75f);
		
		Game.GameConfig cfg = GameObject.Find("Game").GetComponent<Game>().Config;
		
		float cellSize = cfg.cellSize;
		float surfaceHeight = cfg.railsSurfaceHeight;
		
		// Adding half a cell before flooring maps a coordinate to the cell whose centre is
		// nearest: with cellSize 2, x 2.5 gives floor(3.5 / 2) = 1, the cell centred at 2.
		IntPoint p1 = new IntPoint(Mathf.FloorToInt((collider.bounds.min.x + cellSize * 0.5f) / cellSize),
			Mathf.FloorToInt((collider.bounds.min.z + cellSize * 0.5f) / cellSize));
		
		IntPoint p2 = new IntPoint(
			Mathf.FloorToInt((collider.bounds.max.x + cellSize * 0.5f) / cellSize),
			Mathf.FloorToInt((collider.bounds.max.z + cellSize * 0.5f) / cellSize));
		
		for (int y = p1.y; y <= p2.y; y++)
		{
			for (int x = p1.x; x <= p2.x; x++)
			{
				Gizmos.DrawWireCube(new Vector3(cellSize * x, surfaceHeight + 0.5f, cellSize * y), new Vector3(cellSize, 0.5f, cellSize));
			}
		}
		
		Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);
	}

	public Cell CenterCell
	{
		get 
		{
			return The.Game.World.GetCellAtPoint(gameObject.transform.position);
		}
	}
}
