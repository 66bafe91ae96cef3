using UnityEngine;

// A station: its colour names where trains go; its own track (an arrow) leads out through its facade.
[RequireComponent(typeof(CellAligned))]
public class Depot : MonoBehaviour
{
	public enum DepotColor
	{
		Red,
		Navy,
		Violet,
		Teal,
		Grey,
		Yellow,
		Blue,
		Orange
	}

	public DepotColor color;

	public Path StartPath { get; private set; }

	void Start()
	{
		foreach (Cell cell in The.Game.World.GetAffectedCells(gameObject))
		{
			cell.Depot = this;
		}
		int facade = GetComponent<CellAligned>().Direction;
		Cell track = The.Game.World.GetCellAtPoint(GetComponent<CellAligned>().GetCellsAreaBounds().center);
		track.Depot = this;
		track.RailPair.AutoRecreateMask = facade | Dir.GetOpposite(facade);
		track.RailPair.Mask = track.RailPair.Mask; // the depot's track joins what lies there
		StartPath = track.GetPath(track.GetSibling(facade));
	}
}
