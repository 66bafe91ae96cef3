/*
 * Moves a train made of linked vagons along a chain of rail paths and handles its speed, arrival,
 * reversing, crashing and shrinking reward. PutOnRails must be called first: it registers the
 * train in The.Game.Trains, gives it a UI icon and starts it moving. On each FullUpdate the
 * velocity moves toward the target speed and the reward share decays. Move then pushes the head
 * along the newest path in _path, and UpdateVagonPositions walks back through older paths to place
 * each trailing vagon. Running out of built rail either receives the train at a depot or crashes
 * it. Stop clears all per-run state and returns the UI icon to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Train : Vagon
{
    //! Speed of train.
    public float maxSpeed = 2.0f;
    //! Acceleration.
    public float acceleration = 0.1f;
    //! How hard breakes are.
    public float breakes = 0.3f;
    //! Played when train departs.
    public AudioClip departureSound;
    //! Breake audio clip.
    public AudioClip breakesSound;
    //! Effects enabled flag.
    private bool _effectsEnabled = true;

    /*! \brief Length of connector between vagons

    How far each two vagons should be placed each from other
    */
    private const float VAGON_CONNECTOR_LENGTH = 0.1f;

    //! If set to true train will reverse after it comes to stop
    public bool AutoReverse { get; private set; }

    //! Minimal available index, representing train
    [HideInInspector]
    public int index;

    //! Train destination depot
    public Depot Destination
    {
        get { return descriptor.destination; }
    }

    public int Reward
    {
        // Scales the stored reward by its remaining share and rounds down to a multiple of 100.
        // For example, reward 1850 with share 0.8 gives 1480, then 14.8, floored to 14, so the
        // result is 1400.
        get { return Mathf.FloorToInt(_reward * _rewardPart * 0.01f) * 100; }
    }

    public int TypeIndex
    {
        get { return descriptor.typeIndex; }
    }

    public float Velocity
    {
        get { return _velocity; }
    }

    public bool Recieved
    {
        get { return _recieved; }
    }

    public IEnumerable<VagonType> Vagons
    {
        get { return descriptor.vagonTypes; }
    }

    public bool AdvancedTrain
    {
        get { return descriptor.advancedTrain; }
    }

    public int SpecialTrainId
    {
        get { return descriptor.specialTrainId; }
    }

    public Departator.DepartureDescriptor descriptor { get; set; }

    private Vector3 _originalPivotOffset;

    private float _velocity;

    private float _reward
    {
        // Unlike _rewardPart, this has no null check, so it needs a descriptor to be set.
        get { return descriptor.reward; }
        set { descriptor.reward = value; }
    }

    private float _rewardPart
    {
        // Without a descriptor the share reads as 1, and writes to it are ignored.
        get { return descriptor != null ? descriptor.rewardPart : 1f; }
        set
        {
            if (descriptor != null)
            {
                descriptor.rewardPart = value;
            }
        }
    }


    private bool _recieved;
    private float _targetSpeed;
    private bool _reverseAfterStop;
    private bool _leftDepot;

    private LinkedList<Path> _path = new LinkedList<Path>();

    private float _originalSoundVolume;


    void Awake()
    {
        // Keeps the prefab's pivot and volume so they can be restored later: Receive lowers the
        // pivot, and braking and pausing change the volume.
        _originalPivotOffset = pivotOffset;
        _originalSoundVolume = audio.volume;
    }

    protected override void Start()
    {
        base.Start();
        
        // _effectsEnabled starts as true, so this assignment is not skipped by the setter's
        // unchanged-value check and really turns particle emission off.
        EnableEffects = false;
    }

    private float SPEED_MUTIPLIER
    {
        // Per-frame scale shared by acceleration, braking and movement, so motion follows both
        // frame time and game speed.
        get { return The.Game.SpeedMultiplier * Time.deltaTime * 0.8f; }
    }

    protected override void Stop()
    {
        base.Stop();

        _velocity = 0.0f;
        _recieved = false;
        _targetSpeed = 0.0f;
        _reverseAfterStop = false;
        _leftDepot = false;
        _path.Clear();
        // Marks effects as on without touching the particles, so the next assignment of false to
        // EnableEffects is not skipped.
        _effectsEnabled = true;

        // Undoes the downward shift that Receive applied.
        pivotOffset = _originalPivotOffset;

        The.Game.Trains.Remove(this);

        if (ui)
        {
            Pool.Recycle(ui.gameObject);
            ui = null;
        }
    }

    void OnDestroy()
    {
        Stop();
    }

    public IEnumerable<Cell> AffectedCells
    {
        get
        {
            // A set is used because adjacent vagons can cover the same cell. Hidden vagons add no
            // cells.
            var cells = new HashSet<Cell>();
            for (Vagon v = this; v != null; v = v.Next)
            {
                if (!v.Hidden)
                {
                    var subSet = The.Game.World.GetAffectedCells(v.gameObject);
                    cells.UnionWith(subSet);
                }
            }
            return cells;
        }
    }

    public TrainUI ui { get; private set; }

    /// <summary>
    /// _position is the head's distance into the first (newest) node of _path, and older nodes
    /// follow it. Each vagon sits a length plus connector behind the one before it. When the offset
    /// goes negative, the walk steps to the next older node and adds its length. For example, head
    /// at 0.3 on a path of length 1 with a vagon length of 0.5 gives 0.3 − 0.6 = −0.3; stepping
    /// back onto an older node of length 1 puts the next vagon at 0.7. Vagons past the recorded
    /// history keep their last position.
    /// </summary>
    void UpdateVagonPositions()
    {
        var node = _path.First;
        var position = _position;
        for (Vagon v = this; v != null; v = v.Next)
        {
            while (node != null && position < 0)
            {
                node = node.Next;
                if (node != null)
                {
                    position += node.Value.Trajectory.Length;
                }
            }

            if (node == null)
            {
                break;
            }

            v.SetPosition(
                node.Value.Trajectory.GetPoint(position / node.Value.Trajectory.Length),
                node.Value.Trajectory.GetForward(position / node.Value.Trajectory.Length));

            position -= v.length + VAGON_CONNECTOR_LENGTH;
        }
    }

    /// <summary>
    /// Advances the head by velocity times the frame scale. If that passes the end of the current
    /// path, the overshoot is carried onto the path returned by GetNext; if there is no next path,
    /// the position is left unreduced.
    /// </summary>
    void Move()
    {
        if (_path.Count > 0)
        {
            var path = _path.First.Value;
            var position = _position + _velocity * SPEED_MUTIPLIER;
            var nextPath = path;
            if (position > path.Trajectory.Length)
            {
                nextPath = path.GetNext();
                if (nextPath != null)
                {
                    position -= path.Trajectory.Length;
                }
            }

            // A dead end, or rail that is neither built nor an arrow, is an arrival if the current
            // cell has a depot and the train has already left its starting depot. Anything else is
            // a crash.
            if (nextPath == null || (!nextPath.Rail.Built&&!nextPath.Rail.Arrow))
            {
                var lastPathCell = path.Cell;
                var dep = lastPathCell.Depot;

                if (dep != null && LeftDepot)
                {
                    Receive();
                    return;
                }

                Crash();
            }

            if (path != nextPath && nextPath != null)
            {
                _path.AddFirst(nextPath);
                // History is capped at 20 paths, and the oldest is dropped first.
                // UpdateVagonPositions, DoReverse and CanReverse can only walk over what is kept
                // here.
                if (_path.Count > 20)
                {
                    _path.RemoveLast();
                }

                // On entering a cell whose rail pair can swap, Swap is called if the pair's
                // primary trajectory is not the one being travelled in either direction. Used is
                // cleared first.
                if (nextPath.Cell.RailPair.CanSwap
                    && !nextPath.Cell.RailPair.Primary.Equals(nextPath.Trajectory)
                    && !nextPath.Cell.RailPair.Primary.Equals(nextPath.Trajectory.GetReversed()))
                {
                    nextPath.Cell.RailPair.Used = false;
                    nextPath.Cell.RailPair.Swap();
                }
            }
            _position = position;
        }
    }

    /// <summary>
    /// Adding the train to the list is skipped if it is already there. The train starts at distance
    /// 0 on the given path. Resume sets the target to maxSpeed, and calling FullUpdate immediately
    /// places the vagons. An existing UI icon is reused; otherwise one is taken from the pool.
    /// </summary>
    public void PutOnRails(Path path)
    {
        if (!The.Game.Trains.Contains(this))
        {
            The.Game.Trains.Add(this);
        }
        _position = 0;
        _path.AddLast(path);
        Resume();
        FullUpdate();

        if (ui == null)
        {
            var obj = Pool.Create(UIRoot.instance.trainUiPrefab.gameObject);
            obj.transform.SetParent(UIRoot.instance.iconsLayer, false);
            ui = obj.GetComponent<TrainUI>();
        }
        ui.Train = this;

        if (LevelSettings.isNight)
        {
            AddLight();
        }
    }

    protected override void FullUpdate()
    {
        // This is computed from the velocity before this tick's change. For example, velocity 1
        // with maxSpeed 2 at game speed 3 gives 1.5. It drives animation speed and the braking
        // volume.
        float realSpeedMultiplier = _velocity/maxSpeed*The.Game.SpeedMultiplier;

        // Restores full volume whenever the train is meant to move, undoing the fade from braking
        // or the silence applied in Update while paused.
        if (_targetSpeed != 0)
        {
            audio.volume = _originalSoundVolume;
        }


        if (_targetSpeed > _velocity)
        {
            // Acceleration is clamped so it never overshoots. For example, velocity 1.95, target 2
            // and a step of 0.1 lands exactly on 2.
            _velocity = Mathf.Min(_velocity + acceleration * SPEED_MUTIPLIER, _targetSpeed);
        }
        else if (_targetSpeed < _velocity)
        {
            _velocity = Mathf.Max(_velocity - breakes * SPEED_MUTIPLIER, _targetSpeed);
            // Braking fades the sound with speed, and the 0.01 keeps a faint sound near a stop.
            audio.volume = _originalSoundVolume*(realSpeedMultiplier + 0.01f);
        }
        else if (_reverseAfterStop)
        {
            DoReverse();
            Resume();
        }

        if (animation != null)
        {
            foreach (AnimationState anim in animation)
            {
                anim.speed = The.Game.Paused ? 0.0f : realSpeedMultiplier;
            }
        }

        if (!The.Game.Paused)
        {
            // The share of the reward shrinks on every unpaused tick, whether or not the train is
            // moving, and never drops below 0.
            _rewardPart = Mathf.Max(0f, _rewardPart - The.Game.TimeDelta*The.Game.Config.penaltyMoving);
        }

        // Effects are off for a crashed train or while the head's current cell disables them.
        bool effectsEanbled = !_crashed;
        if (_path.Count > 0)
        {
            effectsEanbled &= !_path.First.Value.Cell.disableTrainEffects;
        }
        EnableEffects = effectsEanbled;

        // A crashed train is frozen in place: it no longer moves and its vagons are no longer
        // repositioned.
        if (!_crashed)
        {
            Move();
            UpdateVagonPositions();
        }

        base.FullUpdate();
    }

    /// <summary>
    /// While paused, animation and sound are silenced every frame. FullUpdate restores the volume
    /// once the game runs again and the target speed is not zero.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (The.Game.Paused)
        {
            if (animation != null)
            {
                foreach (AnimationState anim in animation)
                {
                    anim.speed = 0.0f;
                }
            }

            audio.volume = 0.0f;
        }
    }

    /// <summary>
    /// Called when the head reaches a depot at the end of the rails. If only the head is left, the
    /// train is pooled and settled. Otherwise the vagon right behind the head is unlinked and
    /// recycled, the head's position moves back by that vagon's length, and newest path nodes are
    /// dropped while the position is negative, so the remaining vagons close the gap.
    /// </summary>
    void Receive()
    {
        _recieved = true;

        RemoveUI();

        var path = _path.First.Value;

        // Lowers the pivot by 2 units. Stop restores it.
        pivotOffset = _originalPivotOffset + Vector3.down*2;

        if (Next == null)
        {
            // head
            Pool.Recycle(gameObject);
            The.Game.Trains.Remove(this);

            var dep = path.Cell.Depot;

            if (Destination == dep)
            {   
                CommonAudio.TrainReceived();
                // In Zen mode the subsidy uses the raw reward, ignoring the share and rounding.
                // Money and income change only outside Zen mode.
                var rewardValue = The.ZenMode ? (int)_reward : Reward;



                The.Game.CityManager.ApplySubsidy(dep, rewardValue);
                
                if (!The.ZenMode)
                {
                    The.Game.Money.Change(Reward, dep.gameObject.transform.position);
                    The.Game.Income(Reward);
                }

                The.Game.DeliveredTrains++;

                if (The.Game.TrainRecieved != null)
                    The.Game.TrainRecieved(AdvancedTrain, dep.gameObject, SpecialTrainId);
                The.Game.LastReceivedTrainIndex = index;

                SteamStats.TrainDelivered();
            }
            else
            {
                // At the wrong depot, a Departator on that depot, if there is one, sends the same
                // descriptor out again, keeping its destination and current reward state.
                Departator departator = dep.GetComponent<Departator>();
                if (departator)
                {
                    departator.Depart(descriptor);
                }

                if (The.Game.TrainArrivedWrongCity != null)
                    The.Game.TrainArrivedWrongCity();

                SteamStats.WrongCity();
            }
        }
        else
        {
            Vagon tail = Next;

            _next = tail.Next;
            if (_next != null)
            {
                _next.LinkToVagon(this);
            }

            _position -= tail.length;

            Pool.Recycle(tail.gameObject);

            while (_position < 0)
            {
                _path.RemoveFirst();
                _position += _path.First.Value.Trajectory.Length;
            }
        }
    }

    /// <summary>
    /// Repeats the walk from UpdateVagonPositions to find the node under the last vagon, where the
    /// final offset marks the rear end. The new _position is measured from the other end of that
    /// node. For example, a node of length 1 with a rear at 0.3 becomes 0.7. On the oldest node, a
    /// negative rear offset (the rear still off the map) is clamped to 0. The nodes from there back
    /// to the newest are then reversed and become the new path.
    /// </summary>
    void DoReverse()
    {
        var node = _path.First;
        var position = _position;
        for (Vagon v = this; v != null; v = v.Next)
        {
            while (node != null && position < 0)
            {
                node = node.Next;
                if (node != null)
                {
                    position += node.Value.Trajectory.Length;
                }
            }

            if (node == null)
            {
                break;
            }

            position -= v.length + VAGON_CONNECTOR_LENGTH;
        }

        // the rear end, or the end of the piece where the rear still hangs off the map as a train comes in
        _position = node.Value.Trajectory.Length - (node.Next != null ? position : Mathf.Max(position, 0));
        var reversedPath = new LinkedList<Path>();

        for (; node != null; node = node.Previous)
        {
            reversedPath.AddLast(node.Value.GetReversed());
        }

        _path = reversedPath;

        _reverseAfterStop = false;
        AutoReverse = false;
    }

    /// <summary>
    /// Runs once per crash because of the _crashed guard. The penalty uses the full reward,
    /// ignoring the share. For example, a reward of 1500 gives 1500 / 300 = 5, so 500 is deducted.
    /// The reward is then zeroed, so Reward reads 0 afterwards.
    /// </summary>
    protected override void Crash(Train other = null)
    {
        if (!_crashed)
        {
            RemoveUI();

            if (!The.ZenMode)
            {
                int penalty = Mathf.RoundToInt(_reward / 300f) * 100;
                The.Game.Money.Change(-penalty, transform.position);
            }

            _reward = 0;
            _rewardPart = 0;
            

            if (!The.ZenMode)
            {
                if (other == null)
                {
                    // if train explodes without any "external" reason - it means it has exploded because it's too old
                    foreach (var cell in AffectedCells)
                    {
                        if (cell.RailPair.Mask != 0)
                        {
                            cell.BreakRails(true);
                            break;
                        }
                    }
                }
                else
                {
                    // In a collision, every pair of cells from the two trains is compared by
                    // squared grid distance. One cell of the closest pair is chosen at random to
                    // have its rails broken.
                    Cell closestCell = null;
                    Cell otherCell = null;
                    float minDistance = float.MaxValue;

                    foreach (var cell in AffectedCells)
                    {
                        foreach (var otherCell2 in other.AffectedCells)
                        {
                            var lX = cell.X - otherCell2.X;
                            var lY = cell.Y - otherCell2.Y;
                            var distance = lX*lX + lY*lY;
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                closestCell = cell;
                                otherCell = otherCell2;
                            }
                        }
                    }

                    Cell cellToBreak = null;
                    if (closestCell != null && otherCell != null)
                    {
                        cellToBreak = (UnityEngine.Random.value < 0.5f) ? closestCell : otherCell;
                    }
                    else if (closestCell != null)
                    {
                        cellToBreak = closestCell;
                    }
                    else
                    {
                        cellToBreak = otherCell;
                    }
                    if (cellToBreak != null) cellToBreak.BreakRails(true);
                }
            }

            base.Crash();

            if (The.Game.TrainCrashed != null)
                The.Game.TrainCrashed(this);

            EnableEffects = false;
            audio.Stop();
            if (animation != null)
            {
                animation.Stop();
            }

            SteamStats.TrainCrashed();
            // A train colliding with itself is counted separately in the stats.
            if (other == this)
            {
                SteamStats.TrainCrashedItself();
            }
        }
    }

    void RemoveUI()
    {
        if (ui)
        {
            Pool.Recycle(ui.gameObject);
            ui = null;
        }
    }

    /// <summary>
    /// The brake sound plays only if the train was heading for a non-zero speed. FullUpdate then
    /// brakes toward 0.
    /// </summary>
    public void StopTrain()
    {
        if (_targetSpeed > 0)
        {
            audio.PlayOneShot(breakesSound);
        }

        _targetSpeed = 0f;
    }

    /// <summary>
    /// The flip is deferred: FullUpdate performs it once the velocity reaches 0.
    /// </summary>
    public void Reverse()
    {
        _reverseAfterStop = true;
        StopTrain();
    }

    public void Resume()
    {
        _targetSpeed = maxSpeed;

        CommonAudio.PlaySound(departureSound);
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Toggles emission only on particle systems on direct children of this object. Repeated
    /// identical values do nothing.
    /// </summary>
    bool EnableEffects
    {
        set
        {
            if (value == _effectsEnabled)
            {
                return;
            }

            _effectsEnabled = value;
            foreach (Transform t in gameObject.transform)
            {
                ParticleSystem component = t.GetComponent<ParticleSystem>();

                if (component != null)
                {
                    component.enableEmission = value;
                }
            }
        }
    }

    /// <summary>
    /// This is latched. It stays false while any cell under the head object holds a depot, and once
    /// true it stays true until Stop clears it.
    /// </summary>
    public bool LeftDepot
    {
        get
        {
            if (_leftDepot)
            {
                return true;
            }

            var cells = The.Game.World.GetAffectedCells(gameObject);
            foreach (Cell cell in cells)
            {
                if (cell.Depot != null)
                {
                    return false;
                }
            }

            _leftDepot = true;

            return _leftDepot;
        }
    }

    /// <summary>
    /// Uses the same walk as DoReverse. It is true only when every vagon lies on a recorded path
    /// node, which is the case DoReverse needs to find the rear.
    /// </summary>
    public bool CanReverse
    {
        get
        {
            var node = _path.First;
            var position = _position;
            for (Vagon v = this; v != null; v = v.Next)
            {
                while (node != null && position < 0)
                {
                    node = node.Next;
                    if (node != null)
                    {
                        position += node.Value.Trajectory.Length;
                    }
                }

                if (node == null)
                {
                    break;
                }

                position -= v.length + VAGON_CONNECTOR_LENGTH;
            }

            return node != null;
        }
    }

    public float rewardChangeTime
    {
        // The first argument is the unrounded scaled reward, and Reward is the same value rounded
        // down to a multiple of 100.
        get { return RewardChangeTime(_reward * _rewardPart, Reward); }
    }

    /// <summary>
    /// The difference times 0.01 is the fraction reached toward the next step of 100. For example,
    /// 1480 against 1400 gives 0.8. Below 0.9, ExpoEaseIn gets 1 − f / 0.9, which falls from 1 to
    /// 0; for 0.8 that is about 0.11. Above 0.9 it gets (f − 0.9) / 0.1, so 0.95 gives 0.5.
    /// </summary>
    public static float RewardChangeTime(float reward, int rounded)
    {
        // by the end of the fractional part changind reward should be quite slow, so fast non-linear function is needed
        float fractionalPart = (reward - rounded) * 0.01f;
        if (fractionalPart > 0.9f)
        {
            fractionalPart = Tweener.ExpoEaseIn((fractionalPart - 0.9f) / 0.1f, 0f, 1f, 1f);
        }
        else
        {
            fractionalPart = Tweener.ExpoEaseIn(1f - fractionalPart / 0.9f, 0f, 1f, 1f);
        }

        return fractionalPart;
    }

    public int Dir
    {
        get
        {
            // Gives the direction from the head's current cell to the next cell of that path, or 0
            // when the train has no path.
            if (_path.Count > 0)
                return _path.First().Cell.DirectionToCell(_path.First().NextCell);
            return 0;
        }
    }

    public bool ControlAvailable
    {
        get
        {
            // Control is allowed only when the train is not braking, no reversal is pending, it is
            // on rails, it is stopped if inside a city cell, it has left the depot, and it is not
            // auto-reversing.
            return _velocity <= _targetSpeed && !_reverseAfterStop && _path.Count > 0
                   && (_path.First.Value.Cell.City == null || _velocity == 0) && LeftDepot && !AutoReverse;
        }
    }

    public bool Paused
    {
        // True as soon as the target speed is 0, even while the train is still slowing down.
        get { return (_targetSpeed == 0f); }
    }

    private GameObject lights { get; set; }

    /// <summary>
    /// Created only once per object, as a child spot light placed according to the vagon's length.
    /// </summary>
    void AddLight()
    {
        if (lights == null)
        {
            lights = new GameObject();

            var light = lights.AddComponent<Light>();
            light.type = LightType.Spot;
            light.range = 8f;
            light.spotAngle = 92f;
            light.intensity = 1.9f;
            light.shadows = LightShadows.None;
            light.color = new Color32(255, 198, 96, 255);
            lights.transform.SetParent(transform, false);
            lights.transform.localPosition = Vector3.down*length*0.25f + Vector3.forward*0.67f;
            lights.transform.localEulerAngles = new Vector3(43.7f, 180, 180);
        }
    }
}
