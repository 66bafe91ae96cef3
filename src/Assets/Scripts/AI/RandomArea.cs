/*
 * Scatters random scenery once, in Start, over the cell area of a CellAligned component: first
 * Undeletable blockers up to blockedCellCount cells, then Deletable fillers grouped into four
 * price classes by penalty, each class filling up to its own cell count. PlaceObjects takes pooled
 * copies and tries random positions inside the area. It keeps a copy only where every covered cell
 * passes CanBuild, then marks those cells buildingPlanned so later placements avoid them. The
 * component removes itself afterwards. PlaceObjectInsideCell is a separate static helper that
 * drops an object at a random spot within given cells.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(CellAligned))]
[AddComponentMenu("RV3D/Objects/Random Object Area")]
public class RandomArea : MonoBehaviour
{
    public enum PriceClass
    {
        Cheap, Average, Expensive, UltraExpensive
    }

    public int blockedCellCount;
    public List<Undeletable> blockers;

    public int cheapFilledCellCount;
    public int averageFilledCellCount;
    public int expensiveFilledCellCount;
    public int ultraExpensiveFilledCellCount;
    public List<GameObject> fillers;

    /// <summary>
    /// Penalties map by inclusive upper bounds: 2000 is Cheap, 3000 Average, 10000 Expensive, 10001
    /// UltraExpensive.
    /// </summary>
    private PriceClass GetPriceClass(int penalty)
    {
        if (penalty <= 2000)
        {
            return PriceClass.Cheap;
        }
        else if (penalty <= 5000)
        {
            return PriceClass.Average;
        }
        else if (penalty <= 10000)
        {
            return PriceClass.Expensive;
        }
        else
        {
            return PriceClass.UltraExpensive;
        }
    }

    /// <summary>
    /// A cell is free only if it is neither deep nor high, not build-restricted, and has no city,
    /// no registered deletable and no object planned by an earlier placement.
    /// </summary>
    private bool CanBuild(Cell cell)
    {
        return ! (
            cell.deep ||
            cell.high ||
            cell.buildRestricted ||
            cell.City != null ||
            cell.deletables.Count != 0 ||
            cell.buildingPlanned);
    }

    private void Start()
    {
        PlaceObjects(blockers, blockedCellCount);

        // Classes with no filler prefab never get an entry, so their cell counts are skipped; each
        // filler must carry a Deletable for its penalty to be read.
        var fillersPerPriceClass = new Dictionary<PriceClass, List<Deletable>>();

        var cellsPerPriceClass = new Dictionary<PriceClass, int>
        {
            {PriceClass.Cheap,           cheapFilledCellCount},
            {PriceClass.Average,       averageFilledCellCount},
            {PriceClass.Expensive,   expensiveFilledCellCount},
            {PriceClass.UltraExpensive,     ultraExpensiveFilledCellCount}
        };

        foreach (var go in fillers)
        {
            var deletable = go.GetComponent<Deletable>();
            var priceClass = GetPriceClass(deletable.penalty);

            if (! fillersPerPriceClass.ContainsKey(priceClass))
            {
                fillersPerPriceClass[priceClass] = new List<Deletable>();
            }

            fillersPerPriceClass[priceClass].Add(deletable);
        }

        foreach (var pair in fillersPerPriceClass)
        {
            int cellCount = cellsPerPriceClass[pair.Key];
            if (cellCount > 0 && pair.Value.Count > 0)
            {
                PlaceObjects(pair.Value, cellCount);
            }
        }

        Destroy(this);
    }

    private void PlaceObjects<T>(List<T> objects, int count) where T : Component
    {
        var ca = GetComponent<CellAligned>();
        int width = ca.width;
        int length = ca.height;

        float cellSize = The.Game.config.cellSize;
        Bounds cellsAreaBounds = ca.GetCellsAreaBounds();
        // make more attempts than objects
        for (int i = 0, j = 0; i < count && j < count * 10; j++)
        {
            var it = objects[Random.Range(0, objects.Count)];
            var go = Pool.Create(it.gameObject);

            bool success = false;

            int objWidth = ObjectWidthInCells(go);
            int objHeight = ObjectHeightInCells(go);

            // make ten attempts
            for (int k = 0; ! success && k < 10; k++)
            {
                // The offsets keep the whole footprint inside the area: width 5 and objWidth 2
                // give x from 0 to 3.
                int x = Random.Range(0, width - objWidth + 1);
                int y = Random.Range(0, length - objHeight + 1);

                // The position is the footprint's centre, half the object's size in cells past the
                // chosen corner cell.
                go.transform.position = cellsAreaBounds.min +
                    new Vector3((objWidth * 0.5f + x) * cellSize,
                                0.0f,
                                (objHeight * 0.5f + y) * cellSize);

                TransformPlus.SetPositionY(go.transform,
                    The.Game.World.TerrainHeight(go.transform.position));

                var blocker = go.GetComponent<RandomAreaBlocker>();
                if (blocker != null && blocker.allowRotate)
                {
                    go.transform.Rotate(Vector3.up, Random.Range(0.0f, 360.0f), Space.World);
                }

                var affectedCells = The.Game.World.GetAffectedCells(go);

                bool cellsTaken = affectedCells.Any(
                    cell => !CanBuild(cell));
                    
                if (! cellsTaken)
                {
                    i += objWidth * objHeight;

                    // The assignment yields true, so All visits every cell instead of stopping
                    // early.
                    affectedCells.All(cell => cell.buildingPlanned = true);

                    success = true;
                }
            }

            if (!success)
            {
                // A copy that found no free spot after ten tries goes back to the pool rather than
                // staying in the scene.
                Pool.Recycle(go);
            }
        }
    }

    void OnDrawGizmos()
    {
        var ca = GetComponent<CellAligned>();

        var bounds = ca.GetCellsAreaBounds();

        Game.GameConfig cfg = GameObject.Find("Game").GetComponent<Game>().Config;

        float cellSize = cfg.cellSize;
        float surfaceHeight = cfg.railsSurfaceHeight;

        Gizmos.color = new Color(1f, 0.8f, 0.3f, 1f);
        IntPoint p1 = new IntPoint(Mathf.FloorToInt((bounds.min.x + cellSize * 0.5f) / cellSize),
                                   Mathf.FloorToInt((bounds.min.z + cellSize * 0.5f) / cellSize));

        IntPoint p2 = new IntPoint(Mathf.FloorToInt((bounds.max.x + cellSize * 0.5f) / cellSize),
                                   Mathf.FloorToInt((bounds.max.z + cellSize * 0.5f) / cellSize));

        // These loops stop before p2, drawing full-height wire cells at the rails surface beneath
        // a translucent box of the whole area.
        for (int y = p1.y; y < p2.y; y++)
        {
            for (int x = p1.x; x < p2.x; x++)
            {
                Gizmos.DrawWireCube(new Vector3(cellSize * x, surfaceHeight, cellSize * y),
                                    new Vector3(cellSize, cellSize, cellSize));
            }
        }

        Gizmos.color = new Color(1f, 0.5f, 0.2f, 0.5f);
        Gizmos.DrawCube(bounds.center, bounds.size);
    }

    private static int ObjectWidthInCells(GameObject go)
    {
        // Rounds up, so a collider 2.1 wide with cellSize 2 takes 2 cells.
        return Mathf.CeilToInt(go.collider.bounds.size.x / The.Game.Config.cellSize);
    }

    private static int ObjectHeightInCells(GameObject go)
    {
        return Mathf.CeilToInt(go.collider.bounds.size.z / The.Game.Config.cellSize);
    }

    public static void PlaceObjectInsideCell(int cellX, int cellY, GameObject go)
    {
        var bounds = go.collider.bounds;
        var offset = go.transform.position - bounds.center;
        int width = ObjectWidthInCells(go);
        int height = ObjectHeightInCells(go);

        // p1 is the lowest corner of the first cell and p2 the highest corner of the last; both
        // indices must lie inside the grid.
        var p1 = The.Game.World.Cells[cellX, cellY].Bounds.min;
        var p2 = The.Game.World.Cells[cellX + width - 1, cellY + height - 1].Bounds.max;

        // Random slack left once the collider fits in the cells, less 0.01: one cell of size 2 and
        // a collider 1.5 wide leave up to 0.49 in x; z is also moved back by height - 1 cells.
        var k = new Vector3(
            (p2.x - p1.x - bounds.size.x - 0.01f) * Random.value,
            0,
            -(height - 1) * The.Game.Config.cellSize + (p2.z - p1.z - bounds.size.z - 0.01f) * Random.value);

        // Adding extents puts the collider's lower corner at p1, and offset turns that bounds
        // centre into the transform position.
        var p = p1 + offset + bounds.extents + k;
        p.y = The.Game.World.TerrainHeight(p);
        
        go.transform.position = p;

        var cells = The.Game.World.GetAffectedCells(go);
        foreach (var cell in cells)
        {
            cell.containsRandomAreaObject = true;
        }
    }
}
