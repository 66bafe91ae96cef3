/*
 * Creates pooled car objects by type, and picks a random type allowed for the current game year
 * when None is asked for. The descriptor table starts null, so SetDefaultDescriptors or
 * SetCustomDescriptors must run before a None request.
 */
using UnityEngine;
using System.Linq;

public class VagonFactory
{
    public struct Descriptor
    {
        public VagonType type;
        public float startYear;
        public float endYear;
    }

    /// <summary>
    /// Each entry's year window excludes startYear and includes endYear. In year 1900 the defaults
    /// allow Cargo and PassengerOld, while PassengerMed needs a year above 1900.
    /// </summary>
    static Descriptor[] availableVagons;

    static readonly Descriptor[] DefaultVagons = new Descriptor[]
                                                     {
                                                         new Descriptor() {type = VagonType.Cargo, endYear = 3000},
                                                         new Descriptor() {type = VagonType.PassengerOld, endYear = 1900},
                                                         new Descriptor() {type = VagonType.PassengerMed, startYear = 1900, endYear = 3000}
                                                     };

    /*
	 * Creates vagon of given type, or of random type available for current year
	 */
    public static GameObject Create(VagonType type)
    {
        if (type == VagonType.None)
        {
            var list = availableVagons.Where(d => d.startYear < The.Game.Year && The.Game.Year <= d.endYear).ToArray();

            // Recurses with the chosen concrete type, so this branch runs at most once per call.
            return Create(list[Random.Range(0, list.Length)].type);
        }

        // The prefab index is the enum value minus one, so a value of 1 selects vagons[0].
        int idx = (int)type - 1;
        
        GameObject obj = Pool.Create(ResourceRefs.instance.vagons[idx].gameObject);
        obj.GetComponent<Vagon>().vagonType = type;
        return obj;
    }

    /* Returns new vagon price */
    public static float vagonPrice { get { return 1000f; } }

    public static void SetCustomDescriptors(Descriptor[] availableVagonsList)
    {
        availableVagons = availableVagonsList;
    }

    public static void SetDefaultDescriptors()
    {
        SetCustomDescriptors(DefaultVagons);
    }
}
