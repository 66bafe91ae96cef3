/*
 * Direction bits run clockwise as the bit position grows, so rotating a mask is a circular shift
 * within eight bits. DeltaX and DeltaY give each direction's grid step in All's order, with +x
 * east and +y north.
 */
using System.Collections.Generic;

// Eight direction bits, clockwise from north (+z). A rail mask is a set of them.
public static class Dir
{
	public const int N = 1;
	public const int NE = 2;
	public const int E = 4;
	public const int SE = 8;
	public const int S = 16;
	public const int SW = 32;
	public const int W = 64;
	public const int NW = 128;

	public static readonly int[] All = { N, NE, E, SE, S, SW, W, NW };

	private static readonly int[] DeltaX = { 0, 1, 1, 1, 0, -1, -1, -1 };
	private static readonly int[] DeltaY = { 1, 1, 0, -1, -1, -1, 0, 1 };

	public static int RotateRight(int mask, int steps)
	{
		// Steps are normalised to 0..7, so a negative count turns left (-1 becomes 7).
		// RotateRight(N, 2) is E, and RotateRight(NW, 1) wraps round: 128 << 1 leaves the byte and
		// 128 >> 7 gives N.
		steps = ((steps % 8) + 8) % 8;
		return ((mask << steps) | (mask >> (8 - steps))) & 0xFF;
	}

	public static int RotateLeft(int mask, int steps)
	{
		return RotateRight(mask, -steps);
	}

	public static int GetOpposite(int mask)
	{
		return RotateRight(mask, 4);
	}

	/// <summary>
	/// Only the signs count, so (3, -5) gives SE; (0, 0) matches nothing and gives 0.
	/// </summary>
	public static int FromDelta(int dx, int dy)
	{
		for (int i = 0; i < All.Length; i++)
		{
			if (DeltaX[i] == System.Math.Sign(dx) && DeltaY[i] == System.Math.Sign(dy))
			{
				return All[i];
			}
		}
		return 0;
	}

	// Index of a single direction in All, -1 for anything else.
	public static int IndexOf(int dir)
	{
		return System.Array.IndexOf(All, dir);
	}

	/// <summary>
	/// Needs a single direction: 0 or a mask of several bits gives index -1, and the array access
	/// throws.
	/// </summary>
	public static int DX(int dir)
	{
		return DeltaX[IndexOf(dir)];
	}

	public static int DY(int dir)
	{
		return DeltaY[IndexOf(dir)];
	}

	/// <summary>
	/// Yields the set bits in All's order, clockwise from N.
	/// </summary>
	public static IEnumerable<int> Split(int mask)
	{
		foreach (int dir in All)
		{
			if ((mask & dir) != 0)
			{
				yield return dir;
			}
		}
	}
}

public struct IntPoint
{
	public int x;
	public int y;

	public IntPoint(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}

public enum SiblingLocation
{
	Top,
	Right,
	Bottom,
	Left
}

public enum FoliageType
{
	Rectangular,
	Round
}

public enum InteractionMode
{
	PathControl,
	RailPainting,
	ObjectsErasing
}

/// <summary>
/// None and UNDEFINED share the value 0; Cargo is 1 and the rest count up from it.
/// </summary>
public enum VagonType
{
	None = 0,
	UNDEFINED = 0,
	Cargo,
	PassengerOld,
	PassengerMed,
	PassengerJap4,
	PassengerJap5
}
