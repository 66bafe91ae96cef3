/*
 * Dispatches trains from its Depot to other depots, holding one current departure and one queued.
 * ScheduleTrain fills the current slot. If a train already waits, it queues the new one and starts
 * a 5-second countdown. FixedUpdate then departs the current train once no train covers the depot,
 * and promotes the queued one. Depart builds the locomotive and wagons via the factories, links
 * them and puts them on the depot's start path. The current departure's reward decays while it
 * waits. Registration in The.Game.Departators happens in Start, or in zen mode with a
 * DelayedObject only when its group spawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Depot))]
public class Departator : MonoBehaviour
{
    public CityUI ui { get; private set; }

    public delegate void TrainAction(Train train);
    public delegate void TrainRecieved(bool advancedTrain, GameObject depot, int specialTrainId);

    /// <summary>
    /// Assigned to the train as its descriptor. vagonTypes is replaced by the types the created
    /// wagons report.
    /// </summary>
    public class DepartureDescriptor
    {
        public Depot destination;
        public int typeIndex;
        public IEnumerable<VagonType> vagonTypes;
        public float reward;
        public float rewardPart;
        public bool advancedTrain;
        public int specialTrainId;
    }

    public Depot SheduledDestination
    {
        get
        {
            return currentDeparture == null ? null : currentDeparture.destination;
        }
    }
    public Depot QueuedDestination
    {
        get
        {
            return queuedDeparture == null ? null : queuedDeparture.destination;
        }
    }
    public bool TrainWaiting
    {
        get { return SheduledDestination != null; }
    }

    /// <summary>
    /// The full reward scaled by the decaying fraction; for example, 200 at rewardPart 0.75 gives
    /// 150.
    /// </summary>
    public float Reward
    {
        get
        {
            if(currentDeparture == null)
                return 0f;
            else
                return currentDeparture.reward * currentDeparture.rewardPart;
        }
    }

    public bool Spawned {get; private set;}
    public int TrainsDeparted {get;  private set;}
    /// <summary>
    /// Counts departures scheduled with this departator's depot as destination.
    /// </summary>
    public int TrainsTargeted {get; private set;}

    /// <summary>
    /// False while any cell under the depot has a used rail pair.
    /// </summary>
    public bool DispatchAllowed
    {
        get
        {
            bool allowed = true;
            foreach(var cell in The.Game.World.GetAffectedCells(gameObject))
            {
                if(cell.RailPair.Used)
                {
                    allowed = false;
                    break;
                }
            }
            return allowed;
        }
    }

    /// <summary>
    /// Level time at which the queued departure's countdown ends.
    /// </summary>
    private float _departAt = 0;
    private bool _departCountdown = false;
    private DepartureDescriptor currentDeparture = null;
    private DepartureDescriptor queuedDeparture = null;

    public Action CountdownStarted;
    public Action Scheduled;
    public Action Departed;

    void Start()
    {
        // Zen-mode departators with a DelayedObject are registered later, from FixedUpdate through
        // Spawn.
        if(!The.ZenMode || GetComponent<DelayedObject>() == null)
        {
            RegisterDepartator();
        }
        var go = Instantiate(UIRoot.instance.cityUiPrefab.gameObject) as GameObject;
        var cityUI = go.GetComponent<CityUI>();
        cityUI.transform.SetParent(UIRoot.instance.iconsLayer, false);
        this.ui = cityUI;
        this.ui.Departator = this;
    }

    private void RegisterDepartator()
    {
        // A late departator starts both counters at the lowest values among those registered
        // instead of at zero.
        if (The.Game.Departators.Count > 0)
        {
            TrainsDeparted = The.Game.Departators.Min(d => d.TrainsDeparted);
            TrainsTargeted = The.Game.Departators.Min(d => d.TrainsTargeted);
        }
        The.Game.Departators.Add(this);
        Spawned = true;
    }

    void FixedUpdate()
    {
        if (The.ZenMode && !Spawned)
        {
            var delayedObject = GetComponent<DelayedObject>();
            if (delayedObject != null && delayedObject.CanSpawn)
            {
                Spawn();
            }
        }
        
        if (!The.Game.Paused)
        {
            if (currentDeparture != null)
                currentDeparture.rewardPart = Mathf.Max(0, currentDeparture.rewardPart - The.Game.TimeDelta * The.Game.Config.penaltyDepot);

            if (_departCountdown && _departAt <= The.Game.LevelTime)
            {
                // The countdown stays set and is rechecked each step until no train covers any
                // cell of this depot.
                if (!The.Game.Trains.Any(train =>
                    The.Game.World.GetAffectedCells(train.gameObject).Any(cell =>
                        cell.Depot == GetComponent<Depot>())))
                {
                    _departCountdown = false;
                    DepartAndShedule();
                }
            }
        }
    }


    public void Depart()
    {
        var train = Depart(currentDeparture);
        currentDeparture = null;
        if(this.Departed != null)
        {
            Departed();
        }
        if(The.Game.TrainDeparted != null)
        {
            The.Game.TrainDeparted(train);
        }
    }

    public void Spawn()
    {
        var delayedObject = GetComponent<DelayedObject>();
        if(delayedObject != null)
        {
            // Spawns the whole group if it has not spawned yet, then registers; RegisterDepartator
            // sets Spawned, which stops the FixedUpdate check.
            if(!The.Game.DelayedObjectSheduler.IsGroupSpawned(delayedObject.groupId))
            {
                The.Game.DelayedObjectSheduler.Spawn(delayedObject.groupId);
            }
            RegisterDepartator();
        }
    }

    private void DepartAndShedule()
    {
        // Departing first empties the current slot, so the queued departure moves into it rather
        // than being queued again.
        Depart();
        var departure = queuedDeparture;
        queuedDeparture = null;
        ScheduleTrain(departure);
    }

    /// <summary>
    /// Each wagon links to the previous one, starting at the locomotive, and every car, the
    /// locomotive included, points to the train. The shared TrainIndex counter gives each train its
    /// index.
    /// </summary>
    public Train Depart(DepartureDescriptor departure)
    {
        GameObject trainObj = TrainFactory.Create(departure.typeIndex);

        Train train = trainObj.GetComponent<Train>();
        train.descriptor = departure;
        train.Train = train;

        Depot source = gameObject.GetComponent<Depot>();

        Vagon predecessor = train;
        List<VagonType> realVagonTypes = new List<VagonType>();
        foreach (VagonType vagonType in departure.vagonTypes)
        {
            GameObject vagonObj = VagonFactory.Create(vagonType);

            Vagon vagon = vagonObj.GetComponent<Vagon>();
            vagon.LinkToVagon(predecessor);
            predecessor = vagon;
            vagon.Train = train;
            realVagonTypes.Add(vagon.vagonType);
        }
        departure.vagonTypes = realVagonTypes;
        train.PutOnRails(source.StartPath);
        train.index = The.Game.TrainIndex;
        The.Game.TrainIndex++;
        return train;
    }

    /// <summary>
    /// Caches the first Production found on cells next to the depot; until one is found, the search
    /// repeats on every call. The result is that production's wagon type half of the time,
    /// otherwise UNDEFINED.
    /// </summary>
    private VagonType GetRandomVagonType()
    {
        if(nearestProduction == null)
        {
            var cells = The.Game.World.GetAffectedCells(gameObject).ToList();
            var expandedCells = new HashSet<Cell>();
            cells.ForEach(c => c.AllSiblings.ToList().ForEach(s => expandedCells.Add(s)));
            var cell = expandedCells.ToList().Find(c => c.City != null && c.City.GetComponent<Production>());
            if(cell != null)
            {
                nearestProduction = cell.City.GetComponent<Production>();
            }
        }
        
        var type = VagonType.UNDEFINED;
        if(nearestProduction != null && UnityEngine.Random.value < 0.5f)
        {
            type = nearestProduction.vagonType;
        }
        return type;
    }

    private Production nearestProduction = null;

    public void ScheduleTrain(bool advancedTrain, Departator target)
    {
        // Needs a second departator to exist.
        if (The.Game.Departators.Count < 2)
            return;

        var depot = target.GetComponent<Depot>();
        TrainFactory.Descriptor descriptor;
        if (advancedTrain)
        {
            descriptor = TrainFactory.GetBestTrainForYear((int)The.Game.Year);
        }
        else
        {
            descriptor = TrainFactory.GetDescriptorForYear((int)The.Game.Year);
        }

        // The upper bound is raised by one because Range with int arguments excludes it; for
        // example, min 2 and max 4 give 2 to 4 wagons.
        var vagonCount = UnityEngine.Random.Range(descriptor.minVagons, descriptor.maxVagons + 1);
        var vagons = new List<VagonType>(vagonCount);

        while(vagons.Count < vagonCount)
        {
            vagons.Add(descriptor.forceVagon == default(VagonType) ? GetRandomVagonType() : descriptor.forceVagon);
        }
        
        // The cost becomes the reward. For example, price 100 plus 3 wagons at 20 gives 160, and a
        // color correction of 1.5 makes it 240.
        float trainCost = descriptor.price + vagonCount*VagonFactory.vagonPrice;

        Dictionary<Depot.DepotColor, float> targetColors;
        float correction;
        var originColor = GetComponent<Depot>().color;
        if(The.Game.TrainCostCorrection.TryGetValue(originColor, out targetColors) && targetColors.TryGetValue(depot.color, out correction))
        {
            trainCost *= correction;
        }

        ScheduleTrain(depot, descriptor.typeIndex, vagons, trainCost, advancedTrain);
    }

    private void ScheduleTrain(DepartureDescriptor departure)
    {
        // If a departure already waits, the new one replaces any earlier queued one and resets the
        // countdown to 5 seconds.
        if (TrainWaiting)
        {
            queuedDeparture = departure;
            if (CountdownStarted != null)
            {
                CountdownStarted();
            }
            _departAt = The.Game.LevelTime + 5;
            _departCountdown = true;
        }
        else
        {
            currentDeparture = departure;
            CommonAudio.TrainScheduled();
            if (Scheduled != null)
            {
                Scheduled();
            }
        }
    }

    public void ScheduleTrain(Depot destination, int typeIndex, List<VagonType> vagonTypes, float reward, bool advancedTrain = false, int specialTrainId = 0)
    {
        // A new departure starts with its full reward fraction of 1.
        ScheduleTrain(new DepartureDescriptor()
        {
            destination = destination,
            typeIndex = typeIndex,
            vagonTypes = vagonTypes,
            reward = reward,
            rewardPart = 1f,
            advancedTrain = advancedTrain,
            specialTrainId = specialTrainId
        });
        TrainsDeparted++; // once a train: a queued one comes through the private ScheduleTrain again
        var target = destination.GetComponent<Departator>();
        if(target)
        {
            target.TrainsTargeted++;
        }
    }
}
