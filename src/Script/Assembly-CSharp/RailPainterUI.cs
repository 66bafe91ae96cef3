/*
 * Shows painting costs while the game is in rail-painting mode: a total badge at the last path
 * cell and a penalty label over each affected cell. Labels are pooled, so every Update first hides
 * them all and DrawCellPriceLabel then reuses inactive ones. In ZenMode, Update returns before any
 * badge or label is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("")]
public class RailPainterUI : MonoBehaviour {
	private const float LOW_PRICE = 10000.0f;

	private const float HI_PRICE = 30000.0f;

	/// <summary>
	/// Equals HI_PRICE minus LOW_PRICE, the span of the color gradient.
	/// </summary>
	private const float PRICE_DELTA = 20000.0f;

	private static readonly ColorGradient NegativeColors = new ColorGradient(new Color32[] {
		Utils.ARGBToColor32(0xFFE9BB10),
		Utils.ARGBToColor32(0xFFF97300)
	});

	private static readonly Color PositiveColor = Utils.ARGBToColor32(0xFF00801D);

	private PaintingPrice _paintingPrice;

	private LinkedList<Transform> _priceLabels = new LinkedList<Transform>();

	private void Start() {
		GameObject painterPriceObject = Instantiate(UIRoot.instance.paintingPricePrefab.gameObject) as GameObject;
		_paintingPrice = painterPriceObject.GetComponent<PaintingPrice>();
		_paintingPrice.transform.SetParent(UIRoot.instance.infoLayer, false);
		_paintingPrice.gameObject.SetActive(false);

		if (The.ZenMode) {
			return;
		}
	}

	/// <summary>
	/// Negative values map onto the gradient, for example -20000 gives (20000-10000)/20000 = 0.5.
	/// Values from -10000 up to 0 clamp to 0, and -30000 or below clamps to 1. Zero and positive
	/// values give PositiveColor.
	/// </summary>
	public static Color GetColorForPrice(float penalty) {
		if (penalty < 0.0f) {
			return NegativeColors.Value(Mathf.Clamp01((-penalty - LOW_PRICE) / PRICE_DELTA));
		} else {
			return PositiveColor;
		}
	}

	public void Update() {
		foreach (Transform priceLabel in _priceLabels) {
			priceLabel.gameObject.SetActive(false);
		}
		if (The.ZenMode) {
			return;
		}
		bool railPainting = The.Game.InteractionMode == InteractionMode.RailPainting;
		RailPainter painter = The.Game.Painter;
		// The badge needs a positive total and at least one path cell, because it is placed at the
		// last cell.
		if (railPainting && painter.TotalPrice > 0 && The.Game.Painter.PathCells.Count() > 0) {
			_paintingPrice.gameObject.SetActive(true);
			_paintingPrice.transform.position = UIUtils.WorldToUI(The.Game.Painter.PathCells.Last().Bounds.center);
		} else {
			_paintingPrice.gameObject.SetActive(false);
		}
		// Set every frame, even while the badge is hidden, so the closed animation state keeps up
		// with the painter.
		_paintingPrice.Closed = painter.PathClosed;
		if (!railPainting) {
			return;
		}
		// Cells returned by the eraser are removed so that no penalty label is drawn on them.
		HashSet<Cell> eraserCells = The.Game.Eraser.DrawDeletablesNearCursor(false);
		HashSet<Cell> railPainterCells = painter.AffectedCellsWithDeletables;
		railPainterCells.ExceptWith(eraserCells);
		foreach (Cell cell in railPainterCells) {
			// Adds up the penalties of all deletables in the cell. A positive sum is passed
			// negated, so the label uses the negative gradient.
			int penalty = 0;
			foreach (Deletable d in cell.deletables) {
				penalty += d.penalty;
			}
			if (penalty > 0) {
				DrawCellPriceLabel(cell.Bounds.center, -penalty);
			}
		}
	}

	/// <summary>
	/// Reuses the first inactive pooled label by linear search, and appends a new instance when
	/// none is free.
	/// </summary>
	public void DrawCellPriceLabel(Vector3 position, int price) {
		Transform priceLabel = null;
		foreach (Transform l in _priceLabels) {
			if (!l.gameObject.activeSelf) {
				priceLabel = l;
				break;
			}
		}
		if (priceLabel == null) {
			GameObject plo = Instantiate(UIRoot.instance.penaltyLabelPrefab) as GameObject;
			priceLabel = plo.transform;
			priceLabel.SetParent(UIRoot.instance.infoLayer, false);
			_priceLabels.AddLast(priceLabel);
		}
		Color priceColor = GetColorForPrice(price);
		priceLabel.position = UIUtils.WorldToUI(position);
		// The prefab must have children named "Background" and "Text".
		priceLabel.FindChild("Background").GetComponent<Image>().color = priceColor;
		priceLabel.FindChild("Text").GetComponent<Text>().text = Money.Prepare(price, true);
		priceLabel.gameObject.SetActive(true);
	}
}
