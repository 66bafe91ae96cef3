/*
 * Runs scripted level content on each physics step. It picks an animation clip from the fraction
 * of level time elapsed. It also departs a train whenever the game year reaches the next entry of
 * trainSpawnYears, building its vagons, reward and destination and placing it on rails at
 * startCell.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class YamatoLevel : MonoBehaviour
{
    public int animationsCount;
    public CellAligned startCell;
    public int trainTypeIndex;
    public VagonType vagonType;
    public Depot[] destinations;
    public float[] trainSpawnYears;
    public OutOfScreenTrainLimiter trainNotifier;

    private int currentAnimationIndex = -1;
    private int yearIndexAwaiting;

    void FixedUpdate()
    {
        if (animationsCount > 0)
        {
            // With animationsCount 4 and levelLength 600, a LevelTime of 150 gives index 1 and
            // plays "Clip0", while index 0 plays "Wait".
            var animationIndex = Mathf.FloorToInt(animationsCount * The.Game.LevelTime / The.Game.Config.levelLength);
            if (animationIndex != currentAnimationIndex)
            {
                currentAnimationIndex = animationIndex;
                var clipName = "Wait";
                if (animationIndex > 0)
                {
                    clipName = "Clip" + (animationIndex - 1);
                }
                // A missing clip throws, and the exception is swallowed. currentAnimationIndex is
                // already updated, so the same index is not retried.
                try
                {
                    animation.clip = animation[clipName].clip;
                    animation.Play();
                }
                catch { }
            }
        }
        // Only one year entry is checked per step, so entries due at the same time depart on
        // successive steps, in array order.
        if (yearIndexAwaiting < trainSpawnYears.Length)
        {
            var year = trainSpawnYears[yearIndexAwaiting];
            trainNotifier.nextTrainYear = year;
            if (year <= The.Game.Year)
            {
                yearIndexAwaiting++;
                Depart();
            }
        }
    }

    private void Depart()
    {
        var trainGo = TrainFactory.Create(trainTypeIndex);
        var train = trainGo.GetComponent<Train>();

        var description = TrainFactory.GetDescriptor(trainTypeIndex);
        // Integer Random.Range excludes its upper bound, so the +1 makes maxVagons reachable: with
        // min 2 and max 4, the count is 2, 3 or 4.
        var vagonsCount = Random.Range(description.minVagons, description.maxVagons + 1);
        var vagons = new List<VagonType>(vagonsCount);
        while (vagons.Count < vagonsCount)
            vagons.Add(vagonType);

        // Depots carrying a DelayedObject are skipped. At least one depot must lack it, or
        // indexing the empty list throws.
        var goodDestinations = destinations.Where(candidate => candidate.GetComponent<DelayedObject>() == null).ToList();
        var depot = goodDestinations[Random.Range(0, goodDestinations.Count)];

        // For example, a price of 100 with 3 vagons at a vagonPrice of 20 gives a reward of 160.
        var reward = description.price + vagonsCount * VagonFactory.vagonPrice;

        train.descriptor = new Departator.DepartureDescriptor
        {
            destination = depot,
            typeIndex = trainTypeIndex,
            vagonTypes = vagons,
            reward = reward,
            rewardPart = 1
        };

        // настраиваем вагоны
        train.Train = train;
        // The train itself heads the chain, and each new vagon links to the one created before it.
        Vagon vagonHead = train;
        foreach (var vagonType in vagons)
        {
            var vagonGo = VagonFactory.Create(vagonType);
            var vagon = vagonGo.GetComponent<Vagon>();

            vagon.LinkToVagon(vagonHead);
            vagonHead = vagon;

            vagon.Train = train;
        }

        // спауним
        var cell = The.Game.World.GetAffectedCells(startCell.gameObject, null).First();
        var path = cell.GetPath(cell.GetSibling(SiblingLocation.Right));
        train.PutOnRails(path);

        // порядковый номер
        train.index = The.Game.TrainIndex;
        ++The.Game.TrainIndex;
    }
}
