using System.Collections.Generic;
using UnityEngine;

// A line in world space from one end to the other, through a control point (a quadratic curve),
// walked by arc length: t in 0..1.
public class Trajectory
{
	/// <summary>
	/// Eight chords approximate the arc length.
	/// </summary>
	private const int Samples = 8;

	private readonly Vector3 _start;
	private readonly Vector3 _control;
	private readonly Vector3 _end;
	private readonly float[] _lengths = new float[Samples + 1];
	private Trajectory _reversed;

	public Trajectory(Vector3 start, Vector3 control, Vector3 end)
	{
		_start = start;
		_control = control;
		_end = end;
		for (int i = 1; i <= Samples; i++)
		{
			// _lengths[i] is the length up to sample i; _lengths[0] stays 0.
			_lengths[i] = _lengths[i - 1] + Vector3.Distance(Curve((i - 1f) / Samples), Curve((float)i / Samples));
		}
	}

	public float Length
	{
		get { return _lengths[Samples]; }
	}

	public Vector3 GetPoint(float t)
	{
		return Curve(Parameter(t));
	}

	public Vector3 GetForward(float t)
	{
		float u = Parameter(t);
		// The derivative of the quadratic curve at u.
		Vector3 forward = 2f * (1f - u) * (_control - _start) + 2f * u * (_end - _control);
		return forward.normalized;
	}

	// The same line walked the other way; reversing twice gives this object back.
	public Trajectory GetReversed()
	{
		if (_reversed == null)
		{
			_reversed = new Trajectory(_end, _control, _start);
			// The two are linked, so either one reverses to the other without building a new
			// object.
			_reversed._reversed = this;
		}
		return _reversed;
	}

	private Vector3 Curve(float u)
	{
		return (1f - u) * (1f - u) * _start + 2f * (1f - u) * u * _control + u * u * _end;
	}

	private float Parameter(float t)
	{
		// The arc length s is mapped back to the curve parameter by linear interpolation within
		// the chord that holds it. A zero-length chord gives its start.
		float s = Mathf.Clamp01(t) * Length;
		int i = 0;
		// Stopping at Samples - 1 keeps i + 1 within the array.
		while (i < Samples - 1 && _lengths[i + 1] < s)
		{
			i++;
		}
		float segment = _lengths[i + 1] - _lengths[i];
		return (i + (segment > 0f ? (s - _lengths[i]) / segment : 0f)) / Samples;
	}
}

// One rail piece: it joins two of its cell's eight sides (edge middles and corners), straight or in a gentle bend.
public class Rail : Trajectory
{
	public enum VisualMode
	{
		Normal,
		Blueprint,
		Redprint
	}

	private VisualMode _mode;
	private bool _arrow;
	private bool _used;
	private GameObject _visual;

	public Cell Cell { get; private set; }
	public int Mask { get; private set; }
	public bool Built { get; set; }

	public VisualMode Mode
	{
		get { return _mode; }
		set { _mode = value; UpdateVisual(); }
	}

	// The depot's own track.
	public bool Arrow
	{
		get { return _arrow; }
		set { _arrow = value; UpdateVisual(); }
	}

	public bool Used
	{
		set
		{
			if (_used != value)
			{
				_used = value;
				if (_arrow)
				{
					UpdateVisual();
				}
			}
		}
	}

	// buildTime, as RailPainter passes it, is not kept: PremadeRails lays the pieces at its BuildDelay.
	public Rail(Cell cell, int mask, bool built, float buildTime, VisualMode mode)
		: base(EndPoint(cell, LowestBit(mask)), cell.Bounds.center, EndPoint(cell, HighestBit(mask)))
	{
		Cell = cell;
		Mask = mask;
		Built = built;
		// The Mode setter builds the visual, and a later Arrow assignment rebuilds it.
		Mode = mode;
	}

	// The end the rail's own direction runs to (the reversed trajectory runs to the other one).
	public int EndDir
	{
		get { return HighestBit(Mask); }
	}

	public void Destroy()
	{
		if (The.Game != null)
		{
			The.Game.Rails.Remove(this);
		}
		Pool.Recycle(_visual);
		_visual = null;
	}

	private void UpdateVisual()
	{
		Pool.Recycle(_visual);
		_visual = null;
		ResourceRefs refs = ResourceRefs.instance;
		if (refs == null)
		{
			return;
		}
		// Arrows override the mode. Straight and bent looks are indexed 0 and 1, and a single look
		// serves both.
		GameObject[] looks = _arrow ? (_used ? refs.usedArrows : refs.arrows)
			: _mode == VisualMode.Blueprint ? refs.railsBluePrint
			: _mode == VisualMode.Redprint ? refs.railsRedPrint : refs.rails;
		if (looks == null || looks.Length == 0)
		{
			return;
		}
		bool straight = HighestBit(Mask) == Dir.GetOpposite(LowestBit(Mask));
		_visual = Pool.Create(looks[straight ? 0 : Mathf.Min(1, looks.Length - 1)]);
		_visual.transform.position = Cell.Bounds.center;
		// a bend's look runs from one end to the end three steps clockwise (N to SE unturned)
		int from = straight || Dir.RotateRight(LowestBit(Mask), 3) == HighestBit(Mask) ? LowestBit(Mask) : HighestBit(Mask);
		_visual.transform.rotation = Quaternion.Euler(0, 45f * Dir.IndexOf(from), 0);
	}

	private static Vector3 EndPoint(Cell cell, int dir)
	{
		// Uses the x size for both axes, so cells are taken as square.
		float half = cell.Bounds.size.x * 0.5f;
		return cell.Bounds.center + new Vector3(Dir.DX(dir) * half, 0, Dir.DY(dir) * half);
	}

	private static int LowestBit(int mask)
	{
		// In two's complement, mask & -mask keeps only the lowest set bit: 0b0110 gives 0b0010.
		return mask & -mask;
	}

	private static int HighestBit(int mask)
	{
		// Scans down from NW, which is taken as the highest direction bit. A mask of 0 yields 1.
		int bit = Dir.NW;
		while (bit > 1 && (mask & bit) == 0)
		{
			bit >>= 1;
		}
		return bit;
	}

	private static int BitCount(int mask)
	{
		int count = 0;
		// Each pass clears the lowest set bit.
		for (; mask != 0; mask &= mask - 1)
		{
			count++;
		}
		return count;
	}

	// Two ends: opposite (straight) or three steps apart (a gentle bend).
	internal static bool IsPiece(int mask)
	{
		int low = LowestBit(mask);
		int other = mask & ~low;
		return BitCount(mask) == 2
			&& (other == Dir.GetOpposite(low) || other == Dir.RotateRight(low, 3) || other == Dir.RotateLeft(low, 3));
	}

	// The end shared by the two pieces of a three-ended mask (a switch), 0 when there is none.
	private static int SwitchEnd(int mask)
	{
		if (BitCount(mask) != 3)
		{
			return 0;
		}
		// Each end is tried as the shared one, and both remaining ends must form a piece with it.
		foreach (int end in Dir.Split(mask))
		{
			int others = mask & ~end;
			if (IsPiece(end | LowestBit(others)) && IsPiece(end | (others & ~LowestBit(others))))
			{
				return end;
			}
		}
		return 0;
	}

	// One piece, a switch (two pieces sharing an end) or a crossroad (two straight pieces crossing).
	public static bool IsMaskValid(int mask)
	{
		return IsPiece(mask) || SwitchEnd(mask) != 0 || IsCrossroad(mask);
	}

	public static bool IsCrossroad(int mask)
	{
		return BitCount(mask) == 4 && Dir.GetOpposite(mask) == mask;
	}

	// A piece splits into its two ends, a switch or a crossroad into its two pieces.
	public static void SplitMask(int mask, out int mask1, out int mask2)
	{
		int end = SwitchEnd(mask);
		int low = LowestBit(mask);
		if (end != 0)
		{
			int others = mask & ~end;
			mask1 = end | LowestBit(others);
			mask2 = end | (others & ~LowestBit(others));
		}
		else if (IsCrossroad(mask))
		{
			// The lowest end and its opposite make the first straight; the rest is the second.
			mask1 = low | Dir.GetOpposite(low);
			mask2 = mask & ~mask1;
		}
		else
		{
			// A piece, or any other mask, splits into its lowest end alone and the rest.
			mask1 = low;
			mask2 = mask & ~low;
		}
	}

	// As above, the part that makes a valid mask with dir first.
	public static void SplitMask(int mask, out int mask1, out int mask2, int dir)
	{
		SplitMask(mask, out mask1, out mask2);
		// The swap happens only when the other part fits dir and the first does not.
		if (!IsMaskValid(mask1 | dir) && IsMaskValid(mask2 | dir))
		{
			int swap = mask1;
			mask1 = mask2;
			mask2 = swap;
		}
	}
}

// The rails of one cell: at most two pieces; the primary one is where a switch leads.
public class RailPair
{
	private readonly Cell _cell;
	private bool _used;

	public Rail Primary { get; private set; }
	public Rail Secondary { get; private set; }

	// The depot's own track: erasing leaves it.
	public int AutoRecreateMask { get; set; }

	public RailPair(Cell cell)
	{
		_cell = cell;
	}

	// Setting rebuilds the pieces from the mask, keeping those that stay.
	public int Mask
	{
		get { return (Primary != null ? Primary.Mask : 0) | (Secondary != null ? Secondary.Mask : 0); }
		set
		{
			// AutoRecreateMask is always added in, so the depot track survives any assignment,
			// including 0.
			int mask1 = value | AutoRecreateMask, mask2 = 0;
			if (!Rail.IsPiece(mask1))
			{
				Rail.SplitMask(mask1, out mask1, out mask2);
			}
			var pieces = new List<Rail>();
			foreach (Rail rail in new[] { Primary, Secondary })
			{
				if (rail == null)
				{
					continue;
				}
				// Pieces that stay are kept as they are, with their Used state and visuals, and
				// they keep their order.
				if (rail.Mask == mask1 || rail.Mask == mask2)
				{
					pieces.Add(rail);
				}
				else
				{
					rail.Destroy();
				}
			}
			foreach (int mask in new[] { mask1, mask2 })
			{
				// Parts that are not a single piece, such as a lone end, are dropped, so an
				// invalid mask builds less than it asks for.
				if (Rail.IsPiece(mask) && !pieces.Exists(r => r.Mask == mask))
				{
					// A piece lying wholly within the depot track becomes an arrow and is not
					// marked built.
					bool arrow = AutoRecreateMask != 0 && (mask & AutoRecreateMask) == mask;
					var rail = new Rail(_cell, mask, !arrow, 0f, Rail.VisualMode.Normal) { Arrow = arrow };
					The.Game.Rails.Add(rail);
					pieces.Add(rail);
				}
			}
			// Kept pieces come first, so a surviving primary stays primary.
			Primary = pieces.Count > 0 ? pieces[0] : null;
			Secondary = pieces.Count > 1 ? pieces[1] : null;
			The.Game.GridMeshIsDirty = true;
		}
	}

	// The piece with an end at dir, the primary one first.
	public Rail PieceWith(int dir)
	{
		if (Primary != null && (Primary.Mask & dir) != 0)
		{
			return Primary;
		}
		return Secondary != null && (Secondary.Mask & dir) != 0 ? Secondary : null;
	}

	public bool Used
	{
		get { return _used; }
		set
		{
			_used = value;
			if (Primary != null) Primary.Used = value;
			if (Secondary != null) Secondary.Used = value;
		}
	}

	public bool CanSwap
	{
		get { return Primary != null && Secondary != null && !Rail.IsCrossroad(Mask); }
	}

	public bool AllowSwap
	{
		get { return CanSwap && !Used; }
	}

	public bool CanDelete
	{
		// Cells with only depot track, and cells in use, cannot be erased.
		get { return Mask != AutoRecreateMask && !Used; }
	}

	public void Swap()
	{
		if (AllowSwap)
		{
			Rail rail = Primary;
			Primary = Secondary;
			Secondary = rail;
		}
	}
}

// One piece travelled one way: from its entry into Cell to the side that leads into NextCell.
public class Path
{
	private readonly int _exit;

	public Cell Cell { get; private set; }
	public Cell NextCell { get; private set; }
	public Rail Rail { get; private set; }
	public Trajectory Trajectory { get; private set; }

	public Path(Cell cell, Rail rail, int exit)
	{
		_exit = exit;
		Cell = cell;
		Rail = rail;
		NextCell = cell.GetSibling(exit);
		// The trajectory is oriented to finish at the exit.
		Trajectory = rail.EndDir == exit ? (Trajectory)rail : rail.GetReversed();
	}

	// The way on in the next cell, the primary piece first; null at the end of the track.
	public Path GetNext()
	{
		if (NextCell == null)
		{
			return null;
		}
		int entry = Dir.GetOpposite(_exit);
		Rail rail = NextCell.RailPair.PieceWith(entry);
		// The piece's other end becomes the exit in the next cell.
		return rail == null ? null : new Path(NextCell, rail, rail.Mask & ~entry);
	}

	public Path GetReversed()
	{
		return new Path(Cell, Rail, Rail.Mask & ~_exit);
	}
}
