using System.Collections.Generic;
using UnityEngine;

// The level's cell grid: cell (X, Y) is centred at (X * cellSize, surface, Y * cellSize).
public class World
{
	private const float Epsilon = 0.01f;

	private readonly float _cellSize;
	private readonly float _surfaceHeight;

	public Cell[,] Cells { get; private set; }

	public World(Game.GameConfig config, CameraLimiter buildArea)
	{
		_cellSize = config.cellSize;
		_surfaceHeight = config.railsSurfaceHeight;
		Cells = new Cell[config.worldWidth, config.worldHeight];
		Bounds area = buildArea != null ? new Bounds(buildArea.transform.position, buildArea.transform.localScale) : new Bounds();
		for (int x = 0; x < config.worldWidth; x++)
		{
			for (int y = 0; y < config.worldHeight; y++)
			{
				var center = new Vector3(x * _cellSize, _surfaceHeight, y * _cellSize);
				Cells[x, y] = new Cell(this, x, y, new Bounds(center, Vector3.one * _cellSize));
				Cells[x, y].OutOfBuildArea = buildArea != null
					&& (Mathf.Abs(center.x - area.center.x) > area.extents.x || Mathf.Abs(center.z - area.center.z) > area.extents.z);
			}
		}
	}

	public Cell GetCell(int x, int y)
	{
		if (x < 0 || y < 0 || x >= Cells.GetLength(0) || y >= Cells.GetLength(1))
		{
			return null;
		}
		return Cells[x, y];
	}

	public Cell GetCellAtPoint(Vector3 point, bool clamp = false)
	{
		int x = Mathf.FloorToInt(point.x / _cellSize + 0.5f);
		int y = Mathf.FloorToInt(point.z / _cellSize + 0.5f);
		if (clamp)
		{
			x = Mathf.Clamp(x, 0, Cells.GetLength(0) - 1);
			y = Mathf.Clamp(y, 0, Cells.GetLength(1) - 1);
		}
		return GetCell(x, y);
	}

	// The cells under the object's collider, else its renderer, else its position; moved to center when given.
	public HashSet<Cell> GetAffectedCells(GameObject gameObject, Vector3? center = null)
	{
		Bounds bounds;
		if (gameObject.collider != null)
		{
			bounds = gameObject.collider.bounds;
		}
		else if (gameObject.renderer != null)
		{
			bounds = gameObject.renderer.bounds;
		}
		else
		{
			bounds = new Bounds(gameObject.transform.position, Vector3.zero);
		}
		if (center.HasValue)
		{
			bounds.center += center.Value - gameObject.transform.position;
		}

		var cells = new HashSet<Cell>();
		Cell min = GetCellAtPoint(bounds.min + new Vector3(Epsilon, 0, Epsilon), true);
		Cell max = GetCellAtPoint(bounds.max - new Vector3(Epsilon, 0, Epsilon), true);
		for (int x = min.X; x <= max.X; x++)
		{
			for (int y = min.Y; y <= max.Y; y++)
			{
				if (Cells[x, y].Bounds.min.x < bounds.max.x && Cells[x, y].Bounds.max.x > bounds.min.x
					&& Cells[x, y].Bounds.min.z < bounds.max.z && Cells[x, y].Bounds.max.z > bounds.min.z)
				{
					cells.Add(Cells[x, y]);
				}
			}
		}
		return cells;
	}

	public float TerrainHeight(Vector3 point)
	{
		Terrain terrain = Terrain.activeTerrain;
		return terrain != null ? terrain.SampleHeight(point) + terrain.transform.position.y : _surfaceHeight;
	}

	// Puts the object at a random spot where its bounds fit inside the given bounds.
	public static bool PlaceObjectInBounds(GameObject gameObject, Bounds bounds)
	{
		Bounds own = gameObject.collider != null ? gameObject.collider.bounds
			: gameObject.renderer != null ? gameObject.renderer.bounds : new Bounds(gameObject.transform.position, Vector3.zero);
		if (own.size.x > bounds.size.x || own.size.z > bounds.size.z)
		{
			return false;
		}
		Vector3 offset = gameObject.transform.position - own.center;
		var center = new Vector3(
			Random.Range(bounds.min.x + own.extents.x, bounds.max.x - own.extents.x),
			0,
			Random.Range(bounds.min.z + own.extents.z, bounds.max.z - own.extents.z));
		Vector3 position = center + offset;
		position.y = bounds.center.y;
		gameObject.transform.position = position;
		return true;
	}
}

public class Cell
{
	private readonly World _world;

	public int X { get; private set; }
	public int Y { get; private set; }
	public Bounds Bounds { get; private set; }
	public RailPair RailPair { get; private set; }

	public CityObject City;
	public Depot Depot;
	public HashSet<Deletable> deletables = new HashSet<Deletable>();
	public bool high;
	public bool deep;
	public bool buildRestricted;
	public bool deleteRestricted;
	public bool buildingPlanned;
	public bool containsRandomAreaObject;
	public bool disableTrainEffects;
	public bool OutOfBuildArea;
	public float cityInvestitions;

	public Cell(World world, int x, int y, Bounds bounds)
	{
		_world = world;
		X = x;
		Y = y;
		Bounds = bounds;
		RailPair = new RailPair(this);
	}

	// The neighbour in a single direction; null outside the grid or for anything but one direction.
	public Cell GetSibling(int dir)
	{
		return Dir.IndexOf(dir) < 0 ? null : _world.GetCell(X + Dir.DX(dir), Y + Dir.DY(dir));
	}

	public Cell GetSibling(SiblingLocation location)
	{
		return GetSibling(Dir.RotateRight(Dir.N, 2 * (int)location));
	}

	public IEnumerable<Cell> AllSiblings
	{
		get
		{
			foreach (int dir in Dir.All)
			{
				Cell sibling = GetSibling(dir);
				if (sibling != null)
				{
					yield return sibling;
				}
			}
		}
	}

	// 0 for no cell (a way off the map).
	public int DirectionToCell(Cell cell)
	{
		return cell == null ? 0 : Dir.FromDelta(cell.X - X, cell.Y - Y);
	}

	// The way through this cell's rails that leaves towards the given neighbour, null when there is none.
	public Path GetPath(Cell nextCell)
	{
		int dir = DirectionToCell(nextCell);
		Rail rail = RailPair.PieceWith(dir);
		return rail == null ? null : new Path(this, rail, dir);
	}

	// A crash: the cell's rails are gone (the depot's own track comes back) and a crater is left; off the building
	// area, where the player can't lay them again, the level's rails stay.
	public void BreakRails(bool leaveCrater)
	{
		if (OutOfBuildArea)
		{
			return;
		}
		RailPair.Mask = 0;
		if (leaveCrater && ResourceRefs.instance != null)
		{
			GameObject crater = Pool.Create(ResourceRefs.instance.crater);
			crater.transform.position = Bounds.center;
			crater.GetComponent<BrokenRails>().StartAnimation();
		}
	}
}
