/*
 * Grows cities by placing CityObject prefabs on grid cells. Awake registers the instance as
 * The.Game.CityManager. Create picks a random prefab that fits the current year, an optional price
 * limit and the rarity rule, then instantiates it. ApplySubsidy flood-fills the city connected to
 * a depot and spreads a halving investment over those cells in shuffled order. A smaller halving
 * sum then goes to free neighbouring cells. A cell whose share of a pass exceeds 100 tries to
 * build. The filters are lazy iterators chained together and are re-run each time they are
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CityManager : MonoBehaviour
{
    public List<CityObject> cityObjects;

    private void Awake()
    {
        The.Game.CityManager = this;
    }

    /// <summary>
    /// A cell is buildable when it is not high or deep, has no planned building, no rails (mask 0)
    /// and no build restriction. Whether a city object already stands there is handled in
    /// CheckCell.
    /// </summary>
    private bool CanBuild(Cell cell)
    {
        return !cell.high && !cell.deep && !cell.buildingPlanned && cell.RailPair.Mask == 0 && !cell.buildRestricted;
    }
    
    /// <summary>
    /// A moneyLimit of 0 means no price filter. If no candidate passes the filters, nothing is
    /// created.
    /// </summary>
    public void Create(Vector3 position, int moneyLimit = 0, int size = 1)
    {
        IEnumerable<CityObject> list = FilterByDate(this.cityObjects, The.Game.Year);
        if(moneyLimit != 0)
        {
            list = FilterByPrice(list, 0, moneyLimit);
        }
        
        // Copied into a list so it can be counted and indexed; FilterByRareness itself enumerates
        // its input twice.
        var candidates = new List<CityObject>(FilterByRareness(list, The.Game.World.GetCellAtPoint(position, false)));
        if(candidates.Count > 0)
        {
            Create(position, candidates[UnityEngine.Random.Range(0, candidates.Count)].gameObject);
        }

    }
    /// <summary>
    /// Only instantiates and positions. A CityObject prefab also carries CellAligned, whose Start
    /// snaps the new instance when playing.
    /// </summary>
    public void Create(Vector3 position, GameObject prefab)
    {
        var building = Instantiate(prefab) as GameObject;
        building.transform.position = position;
    }

    public void ApplySubsidy(Depot depot, int amount)
    {
        var cells = new HashSet<Cell>();
        var buildings = new HashSet<CityObject>();

        // The loop stops after the first affected cell, so the city search starts from that one
        // cell; if it has no city object, both investment passes get no cells.
        foreach(var cell in The.Game.World.GetAffectedCells(depot.gameObject))
        {
            DetectCity(cell, cells, buildings);
            break;
        }
       
        var availableBuildings = FilterByDate(this.cityObjects, The.Game.Year);
        var cellList = new List<Cell>(cells);
        Utils.ShuffleArray(cellList);
        // The sum is ten times the subsidy and halves per cell. For example, amount 50 gives 250,
        // 125 and then 62.5, and only the first two shares exceed 100 and trigger a build check.
        InvestCells(cellList, amount * 10f, availableBuildings);

        var planCells = new List<Cell>(DetectPlan(cells));
        Utils.ShuffleArray(planCells);
        // Plan cells start from three times the subsidy. For example, 50 gives 75 to the first
        // cell, so none reaches the build check in that pass.
        InvestCells(planCells, amount * 3f, availableBuildings);
    }

    private void InvestCells(IEnumerable<Cell> cells, float amount, IEnumerable<CityObject> availableBuildings)
    {
        foreach(var cell in cells)
        {
            // Halves before adding, so the first cell gets half of the starting sum.
            amount *= 0.5f;
            cell.cityInvestitions += amount;
            if(amount > 100)
            {
                CheckCell(cell, availableBuildings);
            }
        }
    }

    /// <summary>
    /// An occupied cell can be rebuilt only if its current building is Deletable, and that
    /// building's penalty becomes the minimum price, so the replacement must cost strictly more.
    /// The maximum price is the accumulated investment minus the penalties of deletables already on
    /// the cell.
    /// </summary>
    private void CheckCell(Cell cell, IEnumerable<CityObject> availableBuildings)
    {
        if(!CanBuild(cell))
            return;

        float additionalPenalty = 0;
        if(cell.City != null)
        {
            var deletable = cell.City.GetComponent<Deletable>();
            if(deletable != null)
            {
                additionalPenalty = deletable.penalty;
            }
            else
            {
                return;
            }
        }
        int cellPenalty = 0;
        foreach(var deletable in cell.deletables)
        {
            cellPenalty += deletable.penalty;
        }
        var list = FilterByRareness(FilterByPrice(availableBuildings, additionalPenalty, cell.cityInvestitions - cellPenalty), cell).ToList();
        if(list.Count > 0)
        {
            var building = list[UnityEngine.Random.Range(0, list.Count)].gameObject;
            // The chosen prefab's footprint at the cell center must be buildable on every cell
            // before it is created.
            var cells = The.Game.World.GetAffectedCells(building, cell.Bounds.center);
            if(cells.All(c => CanBuild(c)))
            {
                Create(cell.Bounds.center, building);
                // The cleared deletables' penalties and the new building's own penalty are taken
                // from the cell's investment.
                cell.cityInvestitions -= cellPenalty;
                var deletable = building.GetComponent<Deletable>();
                if(deletable != null)
                {
                    cell.cityInvestitions -= deletable.penalty;
                }
            }
        }
    }

    /// <summary>
    /// Recursive depth-first fill over AllSiblings through cells that hold a city object. Each
    /// building is recorded once, so other cells of an already-seen building are neither added nor
    /// expanded from. Recursion depth grows with the size of the city.
    /// </summary>
    private void DetectCity(Cell cell, HashSet<Cell> city, HashSet<CityObject> buildings)
    {
        if(cell.City != null && !city.Contains(cell) && (cell.City == null || !buildings.Contains(cell.City)))
        {
            city.Add(cell);
            if(cell.City != null)
            {
                buildings.Add(cell.City);
            }
            foreach(var s in cell.AllSiblings)
            {
                DetectCity(s, city, buildings);
            }
        }
    }

    private IEnumerable<Cell> DetectPlan(IEnumerable<Cell> city)
    {
        // A HashSet, so a free cell next to several city cells is listed once.
        var res = new HashSet<Cell>();
        foreach(var cell in city)
        {
            foreach(var sibling in cell.AllSiblings)
            {
                if(sibling.City == null && CanBuild(sibling))
                    res.Add(sibling);
            }
        }
        return res;
    }

    private IEnumerable<CityObject> FilterByDate(IEnumerable<CityObject> list, float year)
    {
        foreach(var obj in list)
        {
            // Both year bounds are inclusive.
            if(obj.startYear <= year && year <= obj.endYear)
            {
                yield return obj;
            }
        }
    }

    private IEnumerable<CityObject> FilterByPrice(IEnumerable<CityObject> list, float minPrice, float maxPrice)
    {
        foreach(var obj in list)
        {
            var deletable = obj.GetComponent<Deletable>();
            // Objects without a Deletable never pass. The minimum is exclusive and the maximum
            // inclusive.
            if(deletable != null && minPrice < deletable.penalty && deletable.penalty <= maxPrice)
            {
                yield return obj;
            }
        }
    } 
    
    /// <summary>
    /// Scans a square of radius maxRare around buildCell and keeps, per prefab name, the nearest
    /// Chebyshev distance of an existing instance. An object with rare r passes only when no
    /// same-named object lies within r cells. For example, with rare 2, a match at distance 2
    /// excludes it, while one at 3 lets it pass. If every rare is 0, only buildCell itself is
    /// scanned.
    /// </summary>
    private IEnumerable<CityObject> FilterByRareness(IEnumerable<CityObject> list, Cell buildCell)
    {
        var surroundingObjects = new Dictionary<string, int>();
        int maxRare = list.Aggregate(0, (acc, co) => Mathf.Max(acc, co.rare));
        for(int y = -maxRare; y <= maxRare; y++)
        {
            for(int x = -maxRare; x <= maxRare; x++)
            {
                var cell = The.Game.World.GetCell(buildCell.X + x, buildCell.Y + y);
                if(cell != null && cell.City != null)
                {
                    var name = cell.City.gameObject.name;
                    // Instances carry the "(Clone)" suffix; it is stripped so their names match
                    // the prefab names compared below.
                    if (name.EndsWith("(Clone)"))
                    {
                        name = name.Substring(0, name.Length - "(Clone)".Length);
                    }
                    var dist = Mathf.Max(Mathf.Abs(y), Mathf.Abs(x));
                    if(!surroundingObjects.ContainsKey(name))
                    {
                        surroundingObjects[name] = dist;
                    }
                    else if(surroundingObjects[name] > dist)
                    {
                        surroundingObjects[name] = dist;
                    }
                }
            }
        }
        foreach(var obj in list)
        {
            if(obj.rare == 0)
            {
                yield return obj;
                continue;
            }
            if(!surroundingObjects.ContainsKey(obj.gameObject.name))
            {
                yield return obj;
                continue;
            }
            if(surroundingObjects[obj.gameObject.name] > obj.rare)
            {
                yield return obj;
            }
        }
    }
}
