/*
 * Runs a scripted tutorial as a chain of numbered steps. Each Update, the step in _awaitingEvent
 * runs once, advances the index and sets _nextTriggerTime. A step only fires when the game is
 * unpaused, its trigger time has passed, the camera is not being dragged, and no positive painting
 * price is pending in rail-painting mode. A step that sets the trigger time to 0 stalls the chain
 * until a subscribed game-event handler sets a new time. Tooltips point at a UI rect that is
 * re-measured every frame. When no step tooltip has been shown for 15 seconds, a random hint about
 * a train or a waiting depot appears for 3 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/*
   This component forces explanation from user when game started first time.
   Every time it not Paused it trying to find appropriate objects showing them on screen by 
   instantiating some prefabs
   // Explanations can be of 2 types: Text and Video  
 */
[AddComponentMenu("RV3D/Other/Tutorial")]
public class TutorialUI : MonoBehaviour
{
#pragma warning disable 0649
    public TutorialDialog videoDialogPrefab;
    public TutorialDialog imageDialogPrefab;
    public Material movie1;
    public Material movie2;
    public Material movie3;
    public Material movie4;
    public GameObject path1;
    public GameObject path2;
    public TooltipPrototype tooltipPrototype;
#pragma warning restore 0649



    // Any condition triggers Dialog or Tooltip instance, awaits a condition and triggers an event
    private int _awaitingEvent;     // Index of next event
    /// <summary>
    /// Level time after which the current step fires; 0 means wait for an event handler, since
    /// Update requires it to be above 0. The first step fires once level time passes 3.
    /// </summary>
    private float _nextTriggerTime = 3;
    /// <summary>
    /// Only one tutorial dialog exists at a time; both Show methods destroy the previous one before
    /// creating another.
    /// </summary>
    private TutorialDialog _dialog;
    /// <summary>
    /// While non-null, Update redraws the tooltip over this rect every frame; null lets the
    /// random-hint logic run instead.
    /// </summary>
    private RectTransform _tooltipSource;
    private string _tooltipText;
    /// <summary>
    /// Level time of the last tooltip hide; random hints wait until 15 seconds after this.
    /// </summary>
    private float _tooltipHideTime;
    private TooltipPrototype _tooltip;
    /// <summary>
    /// Incremented by the TrainSheduled subscription; while it stays 0, Update keeps asking the
    /// game to schedule a train.
    /// </summary>
    private int _trainsScheduled;

    private void Start()
    {
        // Train scheduling stays paused until step 4 turns it back on, so trains only start once
        // the video steps are done.
        The.Game.PauseTrainScheduling = true;
        // A single tooltip instance is reused for every step and hint, and it starts hidden.
        _tooltip = Instantiate(tooltipPrototype.gameObject).GetComponent<TooltipPrototype>();
        _tooltip.Hide();
        _tooltip.transform.SetParent(UIRoot.instance.tooltipsLayer, false);
        The.Game.TrainSheduled += () => { _trainsScheduled++; };
        // Both paths start hidden; steps 0 and 1 reveal one each, and OnRailsPainted hides both
        // again.
        path1.SetActive(false);
        path2.SetActive(false);
    }

    private void Update()
    {
        if (!The.Game.Paused && _nextTriggerTime > 0 && _nextTriggerTime < The.Game.LevelTime
            && (The.Game.Painter.TotalPrice <= 0 || The.Game.InteractionMode != InteractionMode.RailPainting)
            && !UIRoot.instance.movingCamera) {
            // Each case runs once per step because it advances _awaitingEvent, except the last
            // case, which does not.
            switch (_awaitingEvent) {
                // VIDEO events
                case 0:
                    // Steps 0 and 1 set the trigger to 0 and wait for the player to paint rails.
                    // OnRailsPainted removes itself after one call, so the step subscribes again
                    // each time.
                    ShowVideoDialog(Locale.Tutorial1, movie1);
                    _awaitingEvent++;
                    _nextTriggerTime = 0;
                    The.Game.RailPainted += OnRailsPainted;
                    path1.SetActive(true);
                    break;
                case 1:
                    ShowVideoDialog(Locale.Tutorial2, movie2);
                    _awaitingEvent++;
                    _nextTriggerTime = 0;
                    The.Game.RailPainted += OnRailsPainted;
                    path2.SetActive(true);
                    break;
                case 2:
                    ShowVideoDialog(Locale.Tutorial3, movie3);
                    _awaitingEvent++;
                    // Steps 2 and 3 are timed. Step 3 fires 5 seconds after step 2, and step 4
                    // fires half a second after step 3.
                    _nextTriggerTime = The.Game.LevelTime + 5;
                    break;
                case 3:
                    ShowVideoDialog(Locale.Tutorial4, movie4);
                    _awaitingEvent++;
                    _nextTriggerTime = The.Game.LevelTime + 0.5f;
                    break;

                    // TRAINS
                case 4:
                    // Scheduling resumes here, then the chain waits for the first departure;
                    // OnTrainDeparted resumes it 25 seconds later.
                    The.Game.PauseTrainScheduling = false;
                    _awaitingEvent++;
                    _nextTriggerTime = 0;
                    The.Game.TrainDeparted += OnTrainDeparted;
                    break;
                case 5:
                    ShowImageDialog(Locale.Tutorial5);
                    _awaitingEvent++;
                    _nextTriggerTime = 0;
                    // Waits for a train to arrive; OnTrainRecieved then points the tooltip at that
                    // depot's city button and resumes 10 seconds later.
                    The.Game.TrainRecieved += OnTrainRecieved;
                    break;

                    // Tooltips:
                case 6:
                // Steps 6 and 8 hide any tooltip and wait for a year to end. OnYearEnded sets the
                // trigger to the current time, so the next step fires on a later frame once level
                // time has moved past it.
                case 8:
                    _tooltipSource = null;
                    _tooltip.Hide();
                    // Resetting the hide time also holds back random hints for the next 15
                    // seconds.
                    _tooltipHideTime = The.Game.LevelTime;
                    _awaitingEvent++;
                    _nextTriggerTime = 0;
                    The.Game.YearEnded += OnYearEnded;
                    break;
                case 7:
                    // Step 7 shows the recipe panel tooltip for 6.5 seconds, then step 8 hides it.
                    _tooltipSource = UIRoot.instance.toolbar.recipePanel.GetComponent<RectTransform>();
                    _tooltipText = Locale.Tutorial7;
                    _awaitingEvent++;
                    _nextTriggerTime = The.Game.LevelTime + 6.5f;
                    break;
                case 9:
                    // Step 9 shows the time slider tooltip for 5 seconds, then step 10 hides it
                    // for 5 more.
                    _tooltipSource = UIRoot.instance.toolbar.timeSlider.GetComponent<RectTransform>();
                    _tooltipText = Locale.Tutorial8;
                    _awaitingEvent++;
                    _nextTriggerTime = The.Game.LevelTime + 5f;
                    break;
                case 10:
                    _tooltipSource = null;
                    _tooltip.Hide();
                    _tooltipHideTime = The.Game.LevelTime;
                    _awaitingEvent++;
                    _nextTriggerTime = The.Game.LevelTime + 5f;
                    break;
                case 11:
                    // Step 11 points at the first train price label for 5 seconds.
                    _tooltipSource = UIRoot.instance.toolbar.trainPriceLabel[0].GetComponent<RectTransform>();
                    _tooltipText = Locale.Tutorial9;
                    _awaitingEvent++;
                    _nextTriggerTime = The.Game.LevelTime + 5f;
                    break;
                // The last step neither advances nor clears the trigger, so it re-runs on every
                // frame where the trigger check passes. This keeps the tooltip hidden and keeps
                // _tooltipHideTime at the current time.
                case 12:
                    _tooltipSource = null;
                    _tooltip.Hide();
                    _tooltipHideTime = The.Game.LevelTime;
                    break;
            }
        }

        // Select one of two tooltip sources: PRIORITY
        // 1) Current case:
        if (_tooltipSource != null) {
            // GetWorldCorners fills exactly four corners. They are read every frame so the tooltip
            // follows rects that move, such as train UI.
            var bounds = new Vector3[4];
            _tooltipSource.GetWorldCorners(bounds);
            _tooltip.Show(bounds, _tooltipText);
        }
        // 2) Advice to close automat:
        else if (_tooltipHideTime + 15.0f <= The.Game.LevelTime) {
            // Parallel lists: index i of texts is the hint for index i of sources.
            List<RectTransform> sources = new List<RectTransform>();
            List<string> texts = new List<string>();
            The.Game.Trains.ForEach(train => {
                // Unity's bool conversion skips destroyed trains or UI objects. Destinations of
                // any other colour add no hint.
                if (train &&
                    train.ui &&
                    train.Destination) {
                    if (train.Destination.color == Depot.DepotColor.Navy) {
                        texts.Add(Locale.Tutorial11);
                        sources.Add(train.ui.GetComponent<RectTransform>());
                    }
                    else if (train.Destination.color == Depot.DepotColor.Red) {
                        texts.Add(Locale.Tutorial12);
                        sources.Add(train.ui.GetComponent<RectTransform>());
                    }
                    else if (train.Destination.color == Depot.DepotColor.Yellow) {
                        texts.Add(Locale.Tutorial13);
                        sources.Add(train.ui.GetComponent<RectTransform>());
                    }
                }
            });
            // Each depot with a train waiting gets the Tutorial10 hint.
            The.Game.Departators.ForEach(dep => {
                if (dep.TrainWaiting) {
                    sources.Add(dep.ui.GetComponent<RectTransform>());
                    texts.Add(Locale.Tutorial10);
                }
            });
            if (sources.Count > 0) {
                // The integer Random.Range excludes its maximum, so the index is between 0 and
                // Count - 1.
                int random = Random.Range(0, sources.Count);
                _tooltipSource = sources[random];
                _tooltipText = texts[random];
                // After 3 seconds the hint is cleared and the 15-second wait restarts. Until then
                // _tooltipSource is non-null, so no new hint is picked.
                Tweener.Delay(3f, t => {
                    _tooltipSource = null;
                    _tooltip.Hide();
                    _tooltipHideTime = The.Game.LevelTime;
                });

            }
        }


        // Prevent no trains situation
        if (this._trainsScheduled == 0
            && !The.Game.Paused
            && The.Game.Departators.Count >= 3) {
            // Repeats on every unpaused frame with at least three departators until the
            // TrainSheduled subscription has counted one train.
            The.Game.SheduleTrain(false);
        }
    }

    /// <summary>
    /// Shared by steps 0 and 1. It unsubscribes itself so one paint advances only the current step,
    /// hides both paths, and resumes the chain 5 seconds later.
    /// </summary>
    private void OnRailsPainted()
    {
        The.Game.RailPainted -= OnRailsPainted;
        path1.SetActive(false);
        path2.SetActive(false);
        _nextTriggerTime = The.Game.LevelTime + 5;
    }

    /// <summary>
    /// Unsubscribes after the first departure and resumes the chain 25 seconds later, leaving time
    /// to watch the train.
    /// </summary>
    private void OnTrainDeparted(Train train)
    {
        The.Game.TrainDeparted -= OnTrainDeparted;
        _nextTriggerTime = The.Game.LevelTime + 25.0f;
    }

    /// <summary>
    /// Expects the received depot to carry a Departator component. The tooltip set here stays up
    /// until step 6 clears it, 10 seconds later.
    /// </summary>
    private void OnTrainRecieved(bool advanced, GameObject depot, int specialTrainId)
    {
        The.Game.TrainRecieved -= OnTrainRecieved;
        _tooltipSource = depot.GetComponent<Departator>().ui.cityButton.GetComponent<RectTransform>();
        _tooltipText = Locale.Tutorial6;
        _nextTriggerTime = The.Game.LevelTime + 10;
    }

    /// <summary>
    /// Used by steps 6 and 8, which subscribe it without removing it. Any year end makes the next
    /// pending step due immediately.
    /// </summary>
    private void OnYearEnded()
    {
        _nextTriggerTime = The.Game.LevelTime;
    }


    /// <summary>
    /// Replaces the current dialog with a video dialog. Parenting with worldPositionStays false
    /// keeps the prefab's own layout inside the dialogs layer.
    /// </summary>
    private void ShowVideoDialog(string text, Material video)
    {
        if (this._dialog != null) {
            Destroy(this._dialog.gameObject);
        }
        this._dialog = Instantiate(this.videoDialogPrefab.gameObject).GetComponent<TutorialDialog>();
        this._dialog.text = text;
        this._dialog.video = video;
        this._dialog.transform.SetParent(UIRoot.instance.dialogsLayer, false);
    }

    /// <summary>
    /// Same as ShowVideoDialog, but uses the image prefab and sets no video.
    /// </summary>
    private void ShowImageDialog(string text)
    {
        if (this._dialog != null) {
            Destroy(this._dialog.gameObject);
        }
        this._dialog = Instantiate(this.imageDialogPrefab.gameObject).GetComponent<TutorialDialog>();
        this._dialog.text = text;
        this._dialog.transform.SetParent(UIRoot.instance.dialogsLayer, false);
    }
}
