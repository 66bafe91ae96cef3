/*
 * One shared tooltip. Init registers the instance, hides it and parents it to a holder. Show sizes
 * the body to fit the message, centres the tooltip under the target's bottom edge and keeps it on
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipPrototype : MonoBehaviour
{
	public static TooltipPrototype instance { get; private set; }
	public Image body;
	public Image handle;
	public Text text;

	public static void Init(TooltipPrototype tooltip, RectTransform holder )
	{
		instance = tooltip;
		instance.Hide();
		tooltip.transform.SetParent(holder, false);
	}

	public void Show(Vector3[] worldCorners, string message)
	{
		RectTransform t = this.GetComponent<RectTransform>();

		this.text.text = message;
		RectTransform b = this.body.GetComponent<RectTransform>();
		Vector2 size = b.sizeDelta;
		size.x = this.text.preferredWidth + 20;
		size.y = this.text.preferredHeight + 8;
		b.sizeDelta = size;

		t.position = MathUtils.Round((worldCorners[0] + worldCorners[3]) * 0.5f);

		// Overwrites the caller's array with the body's corners, so the target corners passed in
		// are lost after Show.
		b.GetWorldCorners(worldCorners);
		float offset = 0;
		if (worldCorners[0].x < 0)
		{
			offset = -worldCorners[0].x + 5;
		}
		else if (worldCorners[3].x > Screen.width)
		{
			offset = Screen.width - worldCorners[3].x - 5;
		}
		offset = Mathf.Round(offset);
		// Shifts the tooltip 5 px inside the screen edge and moves the handle back by the same
		// amount, so it still points at the target; a left corner at x = -12 gives offset 17.
		t.MoveAnchoredPositionX(offset);
		this.handle.GetComponent<RectTransform>().SetAnchoredPositionX(-offset);

		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
