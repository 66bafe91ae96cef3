/*
 * Marks every cell under the object's collider as build-restricted in Start, which RandomArea's
 * CanBuild treats as occupied; the editor gizmo outlines those cells and the collider bounds.
 */
using UnityEngine;

[AddComponentMenu("RV3D/Visual/Undeletable")]
[RequireComponent(typeof(Collider))]
public class Undeletable : MonoBehaviour
{
	void Start()
	{
		// add build restriction flags to all affected cells
		var cells = The.Game.World.GetAffectedCells(gameObject);
		
		foreach (var cell in cells) 
		{
			cell.buildRestricted = true;
		}
	}
	
	void OnDrawGizmos()
	{	
		Gizmos.color = new Color(0.3f, 0.3f, 0.3f, 0.75f);
		
		Game.GameConfig cfg = GameObject.Find("Game").GetComponent<Game>().Config;
		
		float cellSize = cfg.cellSize;
		float surfaceHeight = cfg.railsSurfaceHeight;
		
		IntPoint p1 = new IntPoint(Mathf.FloorToInt((collider.bounds.min.x + cellSize * 0.5f) / cellSize),
			Mathf.FloorToInt((collider.bounds.min.z + cellSize * 0.5f) / cellSize));
		
		IntPoint p2 = new IntPoint(
			Mathf.FloorToInt((collider.bounds.max.x + cellSize * 0.5f) / cellSize),
			Mathf.FloorToInt((collider.bounds.max.z + cellSize * 0.5f) / cellSize));
		
		// The inclusive bounds draw every cell the collider reaches, using the same nearest-centre
		// mapping as Deletable's gizmo but at full cell height.
		for (int y = p1.y; y <= p2.y; y++)
		{
			for (int x = p1.x; x <= p2.x; x++)
			{
				Gizmos.DrawWireCube(new Vector3(cellSize * x, surfaceHeight, cellSize * y), new Vector3(cellSize, cellSize, cellSize));
			}
		}
		
		Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);
	}
}
