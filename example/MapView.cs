/*
 * Renders a level as text. Per-cell marks are gathered first from active scene objects and then
 * from every visible wagon. The output is a two-row column ruler, one numbered row per y from the
 * top down, a line per swappable switch, and the legend. Symbol picks each cell's character by a
 * fixed priority.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

// The level as the screen shows it, one character a cell, north up.
static class MapView
{
	public const string Legend =
		"R N V T G Y B O: depots (red navy violet teal grey yellow blue orange); r n v t g y b o: a train bound there, % a wreck\n" +
		"| - / \\ straight track, ~ bend, & switch, + crossroad, : track being laid, * planned track, ! planned, can't be paid\n" +
		"t tree, a animal, h house, f factory, ^ rock, c crater, . free, blank: outside the building area";

	public static string Draw(Game game)
	{
		World world = game.World;
		int width = world.Cells.GetLength(0), height = world.Cells.GetLength(1);
		var marks = new Dictionary<Cell, char>();
		// Planned track overwrites any mark already on its cell; a wreck only fills a cell that
		// nothing has marked yet.
		foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
		{
			Cell cell = world.GetCellAtPoint(go.transform.position);
			if (cell == null)
				continue;
			if (go.name.StartsWith("RailBlueprint"))
				marks[cell] = '*';
			else if (go.name.StartsWith("RailRedprint"))
				marks[cell] = '!';
			else if (go.GetComponent<BrokenRails>() != null && !marks.ContainsKey(cell))
				marks[cell] = 'c';
		}
		// Runs after the object pass, so a wagon's letter replaces any blueprint or crater mark on
		// the cells it covers.
		foreach (Train train in game.Trains)
			for (Vagon vagon = train; vagon != null; vagon = vagon.Next)
				if (!vagon.Hidden)
					foreach (Cell cell in world.GetAffectedCells(vagon.gameObject))
						marks[cell] = vagon.Crashed ? '%' : char.ToLower(train.Destination.color.ToString()[0]);

		var text = new StringBuilder("    ");
		// Tens row: a digit only at multiples of ten, e.g. x 23 gives a blank here and 3 below,
		// while x 20 gives 2 and 0.
		for (int x = 0; x < width; x++)
			text.Append(x % 10 == 0 ? (char)('0' + x / 10 % 10) : ' ');
		text.Append("\n    ");
		for (int x = 0; x < width; x++)
			text.Append((char)('0' + x % 10));
		text.AppendLine();
		// From the top row down so north is up; the three-wide number plus a space lines up with
		// the four-space ruler indent.
		for (int y = height - 1; y >= 0; y--)
		{
			text.Append(y.ToString().PadLeft(3) + " ");
			for (int x = 0; x < width; x++)
				text.Append(Symbol(world.Cells[x, y], marks));
			text.AppendLine();
		}
		foreach (Cell cell in world.Cells)
			if (cell.RailPair.CanSwap)
				text.AppendLine("switch " + cell.X + "," + cell.Y + ": set to " + Ends(cell.RailPair.Primary.Mask) + ", other way " + Ends(cell.RailPair.Secondary.Mask));
		return text.AppendLine(Legend).ToString();
	}

	static string Ends(int mask)
	{
		string[] names = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
		// Each direction the mask splits into is named through Dir.IndexOf, and the names are
		// joined with a dash.
		return string.Join("-", Dir.Split(mask).Select(dir => names[Dir.IndexOf(dir)]).ToArray());
	}

	static char Symbol(Cell cell, Dictionary<Cell, char> marks)
	{
		char mark;
		if (marks.TryGetValue(cell, out mark) && mark != 'c')
			return mark;
		if (cell.Depot != null)
			return cell.Depot.color.ToString()[0];
		RailPair rails = cell.RailPair;
		if (rails.Mask != 0)
		{
			// Any unbuilt rail that is not an arrow turns the whole cell into ':', ahead of the
			// crossroad and switch symbols.
			if ((rails.Primary != null && !rails.Primary.Built && !rails.Primary.Arrow) || (rails.Secondary != null && !rails.Secondary.Built && !rails.Secondary.Arrow))
				return ':';
			if (Rail.IsCrossroad(rails.Mask))
				return '+';
			if (rails.Secondary != null)
				return '&';
			switch (rails.Mask)
			{
				case Dir.N | Dir.S: return '|';
				case Dir.E | Dir.W: return '-';
				case Dir.NE | Dir.SW: return '/';
				case Dir.NW | Dir.SE: return '\\';
				default: return '~';
			}
		}
		// A crater shows only where no track lies; when TryGetValue found nothing, mark holds '\0'
		// and this test fails.
		if (mark == 'c')
			return mark;
		foreach (Deletable deletable in cell.deletables)
		{
			SpecialObject special = deletable.GetComponent<SpecialObject>();
			// Only the first deletable decides: no SpecialObject reads as a house, a tree as 't',
			// any other type as 'a'.
			return special == null ? 'h' : special.type == SpecialObject.Type.Tree ? 't' : 'a';
		}
		if (cell.City != null)
			return cell.City.GetComponent<Production>() != null ? 'f' : 'h';
		if (cell.buildRestricted)
			return '^';
		return cell.OutOfBuildArea ? ' ' : '.';
	}
}
