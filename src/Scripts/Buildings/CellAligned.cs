/*
 * Snaps a building to the game's cell grid, sized in cells by width and height and turned by a
 * facade direction. While playing, Start calls Place. Place either spins a freeplace object at
 * random and hands it to World.PlaceObjectInBounds, or moves it to the center of the bounds from
 * GetCellsAreaBounds and sets its yaw from GetRotation. GetCellsAreaBounds also works in edit mode
 * by reading the config of the object named "Game". The static helpers give a random facade and an
 * integer cell correction for a facade.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class CellAligned : MonoBehaviour
{
	public enum FacadeDirection
	{
		North = 0,
		East = 1,
		South = 2,
		West = 3,
	}

	/// <summary>
	/// Footprint size in cells, scaled by the config's cellSize when bounds are computed.
	/// </summary>
	public int width = 1;
	public int height = 1;
	public bool freeplace = false;
	/// <summary>
	/// When set, GetRotation adds a random yaw of up to 7 degrees either way.
	/// </summary>
	public bool slightlyRotated = true;
	public FacadeDirection direction;
	/// <summary>
	/// Subtracted before grid rounding and added back after, so the snap lattice is shifted by this
	/// amount.
	/// </summary>
	public Vector3 positionCorrection = new Vector3(0, 0, 0);
	
	private Vector3 _prevCell;

	protected virtual void Start()
	{
		if(Application.isPlaying)
		{
			Place();
		}
	}

	protected virtual void Update()
	{

	}

	protected virtual void OnDrawGizmos()
	{

	}

	protected virtual void FixedUpdate()
	{
	}

	/// <summary>
	/// Maps the facade to the matching Dir constant, and falls back to 0 for any value outside the
	/// four cases.
	/// </summary>
	public int Direction
	{
		get
		{
			switch(direction)
			{
				case FacadeDirection.East:
					return Dir.E;
				case FacadeDirection.West:
					return Dir.W;
				case FacadeDirection.South:
					return Dir.S;
				case FacadeDirection.North:
					return Dir.N;
			}
			return 0;
		}
	}

	/// <summary>
	/// The random placement branch runs only for freeplace objects that have a collider or
	/// renderer; any other object is snapped to the bounds center, even if it is marked freeplace.
	/// </summary>
	protected virtual void Place()
	{
		var bounds = GetCellsAreaBounds();
		if(freeplace && (gameObject.collider != null || gameObject.renderer != null))
		{
			transform.Rotate(Vector3.forward, UnityEngine.Random.value * 360);
			World.PlaceObjectInBounds(gameObject, bounds);
		}
		else
		{
			transform.position = bounds.center;
			// Keeps the current x and z Euler angles and replaces only the yaw.
			var eulerAngles = transform.rotation.eulerAngles;
			eulerAngles.y = GetRotation();
			transform.eulerAngles = eulerAngles;
		}
	}

	/// <summary>
	/// Gives North 0, East 90, South 180 and West -90 degrees. For example, East with Random.value
	/// 0.25 gives 90 + (3.5 - 7) = 86.5.
	/// </summary>
	protected float GetRotation()
	{
		float rotation = 0.0f;
		if(direction == FacadeDirection.East)
		{
			rotation = 90.0f;
		}
		else if(direction == FacadeDirection.South)
		{
			rotation = 180.0f;
		}
		else if(direction == FacadeDirection.West)
		{
			rotation = -90.0f;
		}
		if(slightlyRotated)
		{
			rotation += ((UnityEngine.Random.value * 14) - 7);
		}
		return rotation;
	}

	/// <summary>
	/// Works out the world bounds of the footprint, and can be evaluated at another center without
	/// moving the object. For example, cellSize 2, width 3, height 1, North and position (5.3, y,
	/// 1.1): the offset is (2, 0, 0), the rounded point is (4, 2), the final center is (6, y, 2)
	/// and the size is (6, 2, 2).
	/// </summary>
	public Bounds GetCellsAreaBounds(Vector3? center = null)
	{
		var gameConfig = (Application.isPlaying ? The.Game.Config : GameObject.Find("Game").GetComponent<Game>().Config);
		float cellSize = gameConfig.cellSize;
		float width = this.width * cellSize;
		float height = this.height * cellSize;
		Vector3 offset = Vector3.zero;
		// The facade offset keeps the snapped cell at one corner of a multi-cell footprint;
		// freeplace objects are centered instead.
		if(!freeplace)
		{
			switch(direction)
			{
				case FacadeDirection.North:
					offset = new Vector3(0.5f * (width - cellSize), 0, -0.5f * (height - cellSize));
					break;
				case FacadeDirection.East:
					offset = new Vector3(-0.5f * (width - cellSize), 0, -0.5f * (height - cellSize));
					break;
				case FacadeDirection.South:
					offset = new Vector3(-0.5f * (width - cellSize), 0, 0.5f * (height - cellSize));
					break;
				case FacadeDirection.West:
					offset = new Vector3(0.5f * (width - cellSize), 0, 0.5f * (height - cellSize));
					break;
			}
		}
		Vector3 position = (center.HasValue ? center.Value : this.gameObject.transform.position) - positionCorrection - offset;
		// Rounds to the nearest multiple of cellSize on x and z; y is set on the next line.
		position = new Vector3(Mathf.Round(position.x / cellSize) * cellSize, 0, Mathf.Round(position.z / cellSize) * cellSize);
		// Uses the terrain height only while playing with an active terrain, otherwise the
		// configured rails surface height.
		position.y = Application.isPlaying && Terrain.activeTerrain != null ? The.Game.World.TerrainHeight(position) : gameConfig.railsSurfaceHeight;
		position = position + positionCorrection + offset;
		Vector3 size;
		// East and West facades swap the footprint axes.
		if(direction == FacadeDirection.East || direction == FacadeDirection.West)
		{
			size = new Vector3(height, cellSize, width);
		}
		else
		{
			size = new Vector3(width, cellSize, height);
		}
		return new Bounds(position, size);
	}

	public static FacadeDirection GetRandomFacadeDirection()
	{
		// Range with int arguments excludes the upper bound, so this yields 0 to 3, one of the
		// four facades.
		return (FacadeDirection)(UnityEngine.Random.Range(0, 4));
	}
	
	public static IntPoint GetFacadePointCorrection(FacadeDirection dir, int width, int height)
	{
		IntPoint correction = new IntPoint(0, 0);
		// Integer division, so width 3 becomes 1 and width 1 becomes 0.
		width = width / 2;
		height = height / 2;
		switch(dir)
		{
            case FacadeDirection.North:
				break;
			case FacadeDirection.East:
				correction.x = width;
				break;
			case FacadeDirection.South:
				correction.x = width;
				correction.y = -height;
				break;
			case FacadeDirection.West:
				correction.y = -width;
				break;
		}
		return correction;
	}
}
