/*
 * Holds prefabs, materials and train and wagon arrays assigned in the inspector, and exposes the
 * live component through a static instance that is set in Awake and cleared on destroy.
 */
using UnityEngine;

public class ResourceRefs : MonoBehaviour
{
	public Train[] trains;
	public Vagon[] vagons;
	
	public GameObject explosion;
	public GameObject bulldoser;
	public GameObject crane;
	public GameObject crater;
	public Material tintMaterial;
	public Material gridMaterial;
    public GameObject[] rails;
    public GameObject[] railsBluePrint;
    public GameObject[] railsRedPrint;
    public GameObject[] arrows;
    public GameObject[] usedArrows;
    public static ResourceRefs instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Clearing the instance stops later lookups from reaching a destroyed component.
        instance = null;
    }
}
