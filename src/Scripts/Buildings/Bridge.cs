using UnityEngine;

// A bridge or a tunnel (disableTrainEffects) of a delayed group; its cells' rails can't be demolished.
// In sandbox mode it waits with an icon until the player clicks it.
public class Bridge : MonoBehaviour
{
	public bool disableTrainEffects;

	private BridgeUI _ui;

	void Start()
	{
		foreach (Cell cell in The.Game.World.GetAffectedCells(gameObject))
		{
			cell.disableTrainEffects = disableTrainEffects;
			cell.deleteRestricted = true;
		}
		if (The.ZenMode && GetComponent<DelayedObject>() != null)
		{
			_ui = (Instantiate(UIRoot.instance.bridgeUiPrefab.gameObject) as GameObject).GetComponent<BridgeUI>();
			_ui.transform.SetParent(UIRoot.instance.iconsLayer, false);
			_ui.Bridge = this;
		}
	}

	void Update()
	{
		if (_ui != null && GetComponent<DelayedObject>() == null)
		{
			Destroy(_ui.gameObject);
			_ui = null;
		}
	}

	public void Spawn()
	{
		var delayedObject = GetComponent<DelayedObject>();
		if (delayedObject != null && !The.Game.DelayedObjectSheduler.IsGroupSpawned(delayedObject.groupId))
		{
			The.Game.DelayedObjectSheduler.Spawn(delayedObject.groupId);
		}
	}
}
