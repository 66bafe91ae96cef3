/*
 * Marks every non-null cell this object covers as planned for building, then destroys the object
 * when the scene starts, so it only reserves area. In the editor it draws a translucent cube half
 * a cell wide.
 */
using UnityEngine;

[RequireComponent(typeof (CellAligned))]
[AddComponentMenu("RV3D/Objects/Random Object Area Excluder")]
public class RandomAreaExcluder : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        foreach (var cell in The.Game.World.GetAffectedCells(gameObject))
        {
            if (cell != null)
            {
                cell.buildingPlanned = true;
            }
        }

        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        var cellsize = GameObject.Find("Game").GetComponent<Game>().Config.cellSize;
        
        Gizmos.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
        Gizmos.DrawCube(transform.position, Vector3.one * cellsize * 0.5f);
    }
}
