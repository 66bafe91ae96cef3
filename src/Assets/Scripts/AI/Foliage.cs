using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scatters random prefabs over a rectangular or round area once, on Start. It places at most one
/// object per cell, and the count comes from area times density.
/// </summary>
public class Foliage : MonoBehaviour 
{
    private const float MaxPlacementRepeats = 10;

    public FoliageType type;
    public List<GameObject> prefabs = new List<GameObject>();
    public float density = 0.01f;
    public Vector3 size = new Vector3(10f, 10f);

    bool CanBuild(Cell cell)
    {
        return
            cell.City == null &&
            ! cell.buildRestricted &&
            ! cell.buildingPlanned &&
            ! cell.containsRandomAreaObject;
    }

    void Start()
    {
        float area = 0.0f;
        var availableCells = new List<Cell>();

        if (type == FoliageType.Rectangular)
        {
            area = size.x * size.y;

            var halfSize = new Vector3(size.x * 0.5f, 0.0f, size.y * 0.5f);
            Cell cell1 = The.Game.World.GetCellAtPoint(transform.position - halfSize, true);
            Cell cell2 = The.Game.World.GetCellAtPoint(transform.position + halfSize, true);

            for (int y = cell1.Y; y <= cell2.Y; y++)
            {
                for (int x = cell1.X; x <= cell2.X; x++)
                {
                    Cell cell = The.Game.World.Cells[x, y];
                    if (CanBuild(cell))
                    {
                        availableCells.Add(cell);
                    }
                }
            }
        }
        else if (type == FoliageType.Round)
        {
            // This holds the squared radius, which is compared with sqrMagnitude below. A size.x
            // of 10 gives 25 and an area of about 78.5.
            float radius = (size.x * 0.5f) * (size.x * 0.5f);
            area = Mathf.PI * radius;
            
            var halfSize = new Vector3(size.x * 0.5f, 0.0f, size.x * 0.5f);
            Cell cell1 = The.Game.World.GetCellAtPoint(transform.position - halfSize, true);
            Cell cell2 = The.Game.World.GetCellAtPoint(transform.position + halfSize, true);

            for (int y = cell1.Y; y <= cell2.Y; y++)
            {
                for (int x = cell1.X; x <= cell2.X; x++)
                {
                    Cell cell = The.Game.World.Cells[x, y];
                    float squaredDistance = (cell.Bounds.center - transform.position).sqrMagnitude;
                    if (CanBuild(cell) && squaredDistance <= radius)
                    {
                        availableCells.Add(cell);
                    }
                }
            }
        }

        // Shuffled because the loop takes cells from the front of the list.
        availableCells.ShuffleArray();

        // A 10 by 10 area at density 0.01 gives 1 object. The count is also capped by the number
        // of eligible cells.
        int available = Mathf.RoundToInt(area * density);
        for (int i = 0; i < available && i < availableCells.Count; i++)
        {
            // prefabs must not be empty.
            GameObject prefab = prefabs[Random.Range(0, prefabs.Count)];

            var attempt = MaxPlacementRepeats;
            Cell cell = availableCells[i];

            GameObject go = Instantiate(prefab) as GameObject;
            bool success = false;

            while (attempt-- > 0 && !success)
            {
                // Rotation adds up over attempts, but scale is reset from the prefab each time so
                // it never compounds.
                go.transform.Rotate(Vector3.forward, Random.value * 360.0f);
                go.transform.localScale = prefab.transform.localScale * Random.Range(0.8f, 1.2f);

                success = World.PlaceObjectInBounds(go, cell.Bounds);
            }

            if (! success)
            {
                // A cell whose ten attempts all fail stays empty, and no other cell is tried in
                // its place.
                Destroy(go);
            }
            else
            {
                go.transform.parent = transform;
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(gameObject.transform.position + Vector3.up, "Foliage.png");

        if (type == FoliageType.Rectangular)
        {
            Vector3 squareSize = new Vector3(size.x, 1f, size.y);
            
            Gizmos.color = new Color(0f, 0.7f, 0f, 0.1f);
            Gizmos.DrawCube(gameObject.transform.position, squareSize);
            
            Gizmos.color = new Color(0f, 0.7f, 0f, 1f);
            Gizmos.DrawWireCube(gameObject.transform.position, squareSize);
        }
        else if (type == FoliageType.Round)
        {
            Gizmos.color = new Color(0f, 0.7f, 0f, 0.1f);
            Gizmos.DrawSphere(gameObject.transform.position, size.x * 0.5f);
            
            Gizmos.color = new Color(0f, 0.7f, 0f, 1f);
            Gizmos.DrawWireSphere(gameObject.transform.position, size.x * 0.5f);
        }
    }
}
