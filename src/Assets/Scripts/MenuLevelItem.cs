/*
 * A clickable menu entry that shows hover feedback and, on click release, asks the menu controller
 * to open a level or change page. Start replaces hover with the object Pool.Create returns, moves
 * it under this item's parent and hides it. Mouse enter and exit then show or hide that object for
 * level items, or swap this item's own material for page buttons.
 */
using UnityEngine;

public class MenuLevelItem : MonoBehaviour
{
	public enum ActionType {OpenLevel, NextPage, PrevPage}
	public ActionType action = ActionType.OpenLevel;
	public string openLevelName = "";
	public GameObject hover;
	public Material nextButtonHoverMat;
	public MenuController menuController;
	private Material _nextButtonHoverMat;
	private Material _nextButtonNormalMat;

	void Start()
	{
		hover = Pool.Create(hover);
		// The hover's rotation is saved before reparenting and then reapplied as its local
		// rotation.
		Quaternion rot = hover.transform.rotation;
		hover.transform.parent = transform.parent;
		hover.transform.localPosition = Vector3.zero - Vector3.forward * 0.001f;
		hover.transform.localRotation = rot;
		RemoveHover();
	}

	void Update()
	{
	
	}

	void OnMouseEnter()
	{
		AddHover();
	}

	void OnMouseExit()
	{
		RemoveHover();
	}

	void OnMouseDown()
	{

	}

	void OnMouseUp()
	{
	
	}

	void AddHover()
	{
		if (action == ActionType.OpenLevel) {
			hover.renderer.enabled = true;
		} else if (action == ActionType.NextPage || action == ActionType.PrevPage) {
			// The normal material is captured only on the first hover, so RemoveHover can restore
			// it afterwards.
			if (_nextButtonHoverMat == null) {
				_nextButtonNormalMat = renderer.material;
				_nextButtonHoverMat = nextButtonHoverMat;
			}
			renderer.material = _nextButtonHoverMat;
		}
	}

	void RemoveHover()
	{
		hover.renderer.enabled = false;
		if (action == ActionType.NextPage || action == ActionType.PrevPage) {
			// The null check skips restoring the material until a first hover has captured it.
			if (_nextButtonHoverMat != null) {
				renderer.material = _nextButtonNormalMat;
			}
		}
	}

	void FixedUpdate()
	{
		// Spins the hover object by 1 degree around its Z axis on every fixed step.
		hover.transform.Rotate(Vector3.forward, 1);
	}

	void OnMouseUpAsButton()
	{
		// Clicks are ignored while the options dialog is visible or the menu controller's
		// animation is playing.
		if (OptionsDialog.Visible || menuController.animation.isPlaying) {
			return;
		}
		if (action == ActionType.OpenLevel) {
			menuController.PlayLevel(openLevelName);
		} else if (action == ActionType.NextPage) {
			menuController.ShowNextPage();
		} else if (action == ActionType.PrevPage) {
			menuController.ShowPrevPage();
		}
	}
}
