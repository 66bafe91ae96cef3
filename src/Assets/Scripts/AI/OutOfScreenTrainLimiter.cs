/*
 * Shows a blinking left/right warning sprite above this object shortly before nextTrainYear,
 * playing a semaphore sound on each swap. The warning hides when the rail pair in this object's
 * cell is used. Update also reverses any train on the reverse cell whose direction differs from
 * reverseCellAligned.Direction, whenever that cell's rail pair is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfScreenTrainLimiter : MonoBehaviour
{
    public Sprite left;
    public Sprite right;
    public RectTransform uiObject;
    public Image image;

    public CellAligned reverseCellAligned;
    [HideInInspector]
    public float nextTrainYear;

    private bool visible;
    private Cell cell;
    private Cell reverseCell;

    private void Activate()
    {
        image.gameObject.SetActive(false);
    }

    void Start()
    {
        cell = The.Game.World.GetCellAtPoint(gameObject.transform.position);
        reverseCell = The.Game.World.GetCellAtPoint(reverseCellAligned.transform.position);
    }

    void Update()
    {
        // Zero means no train is scheduled; the warning switches on only in the last 0.3 year, so
        // nextTrainYear 5 with Year 4.75 gives 4.7 <= 4.75, which is visible.
        if (!visible && nextTrainYear != 0 && nextTrainYear > The.Game.Year)
        {
            visible = (nextTrainYear - 0.3f) <= The.Game.Year;
        }

        if (visible)
        {
            image.gameObject.SetActive(true);

            // Rounding LevelTime * 2 makes the parity, and so the sprite, flip every half second.
            bool alt = Mathf.RoundToInt(The.Game.LevelTime * 2f) % 2 == 0;
            if ((alt && image.sprite != left) || (!alt && image.sprite != right))
            {
                // sprite changed
                CommonAudio.Semaphor();
            }

            image.sprite = alt ? left : right;
            uiObject.position = UIUtils.WorldToUI(transform.position + Vector3.up * 1.5f);
            
            if (cell != null && cell.RailPair != null && cell.RailPair.Used)
            {
                visible = false;
            }
        }
        else
        {
            image.gameObject.SetActive(false);
        }

        if (reverseCell != null
            && reverseCell.RailPair != null
            && reverseCell.RailPair.Used)
        {
            int allowedDirection = reverseCellAligned.Direction;
            The.Game.Trains.ForEach(train => {
                var cells = The.Game.World.GetAffectedCells(train.gameObject);
                if (cells.Contains(reverseCell) && train.Dir != allowedDirection)
                {
                    train.Reverse();
                }
            });
        }
    }
}
