using System;
using System.Collections.Generic;

// Shortest way over the grid for a track: steps in the eight directions, turning at most 45 degrees a step
// unless sharp turns are allowed. Returns the directions to walk, empty when there is no way.
public static class AStar
{
	private class Node
	{
		public int x;
		public int y;
		public int dir;
		public int cost;
		public Node parent;
	}

	private const int MaxVisited = 20000;

	// Costs are track lengths in tenths of a cell: a diagonal piece is longer than a straight one.
	private const int Straight = 10;
	private const int Diagonal = 14;

	public static List<int> Find(IntPoint from, IntPoint to, Func<int, int, int, bool> passable, int maxLength,
		bool allowSharpTurns, HashSet<int> firstDirections)
	{
		var open = new List<Node> { new Node { x = from.x, y = from.y } };
		var closed = new HashSet<long>();
		while (open.Count > 0 && closed.Count < MaxVisited)
		{
			Node best = open[0];
			foreach (Node node in open)
			{
				if (node.cost + Distance(node, to) < best.cost + Distance(best, to))
				{
					best = node;
				}
			}
			open.Remove(best);
			if (best.x == to.x && best.y == to.y)
			{
				var path = new List<int>();
				for (Node node = best; node.parent != null; node = node.parent)
				{
					path.Insert(0, node.dir);
				}
				return path;
			}
			if (!closed.Add(Key(best.x, best.y, best.dir)) || (maxLength > 0 && best.cost >= maxLength * Straight))
			{
				continue;
			}
			foreach (int dir in Dir.All)
			{
				bool allowed = best.parent == null
					? firstDirections == null || firstDirections.Contains(dir)
					: allowSharpTurns || dir == best.dir || dir == Dir.RotateLeft(best.dir, 1) || dir == Dir.RotateRight(best.dir, 1);
				if (allowed && !closed.Contains(Key(best.x + Dir.DX(dir), best.y + Dir.DY(dir), dir)) && passable(best.x, best.y, dir))
				{
					open.Add(new Node { x = best.x + Dir.DX(dir), y = best.y + Dir.DY(dir), dir = dir, cost = best.cost + (Dir.DX(dir) != 0 && Dir.DY(dir) != 0 ? Diagonal : Straight), parent = best });
				}
			}
		}
		return new List<int>();
	}

	private static long Key(int x, int y, int dir)
	{
		return ((long)x << 40) | ((long)(y & 0xFFFFF) << 8) | (uint)dir;
	}

	private static int Distance(Node node, IntPoint to)
	{
		int dx = Math.Abs(node.x - to.x), dy = Math.Abs(node.y - to.y);
		return Straight * Math.Max(dx, dy) + (Diagonal - Straight) * Math.Min(dx, dy);
	}
}
