/*
 * Root canvas component, published as a static instance from Awake until OnDestroy. On start it
 * fades in from black, and FadeOut runs the reverse before calling back. Each Update rescales the
 * canvas when the screen width changes, handles pointer movement, and sizes the black bars,
 * toolbar anchors and gauge around a 16:9 visible area. On a left press, OnPointerDown raycasts
 * onto the rail plane and keeps a cell according to the interaction mode, or starts a camera drag
 * if none qualifies. OnPointerMove then paints or pans, and OnPointerUp applies the mode's action
 * and records activity time. FixedUpdate falls back to path control after InactiveTimeout seconds
 * without activity.
 */
using UnityEngine;
using UnityEngine.UI;

/*
   This object holds all user interface elements.
   This component handles all user input (touches, clicks)
   On Player input, it can manipulate other UI elements and game state, such as spawn rails or change time scale
 */
public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can read it from their Start onward; it is null after this
    /// object is destroyed.
    /// </summary>
    public static UIRoot instance
    {
        get;
        private set;
    }

#pragma warning disable 0649
    /// <summary>
    /// Its recipe panel, time slider, train price labels and gauge are used by the tutorial and by
    /// the layout code in Update.
    /// </summary>
    public ToolBar toolbar;

    /// <summary>
    /// Parent transforms that other components attach their UI instances under, such as dialogs and
    /// tooltips.
    /// </summary>
    public RectTransform iconsLayer;
    public RectTransform infoLayer;
    public RectTransform dialogsLayer;
    public RectTransform textsLayer;
    public RectTransform tooltipsLayer;
    public Image fader;

    public TrainUI trainUiPrefab;
    public MenuDialog menuDialogPrefab;
    public OptionsDialog optionsDialogPrefab;
    public PaintingPrice paintingPricePrefab;
    public GameObject penaltyLabelPrefab;
    public ObjectivesDialog objectivesDialogPrefab;
    public TooltipPrototype tooltipPrefab;
    public DefeatDialog defeatDialogPrefab;
    public VictoryDialog victoryDialogPrefab;
    public GameObject moneyChangeLabelPrefab;
    public BridgeUI bridgeUiPrefab;
    public CityUI cityUiPrefab;

    public Sprite progressPassedSprite;
    public Sprite progressFailedSprite;
    public Sprite[] progressSprites;

    public Sprite advancedTrainsSprite;
    public Sprite collectMoneySprite;
    public Sprite destroyObjectsSprite;
    public Sprite doNotDestroyObjectsSprite;
    public Sprite noCrashesSprite;
    public Sprite noRailsRemovingSprite;
    public Sprite noTrainControlSprite;
    public Sprite noWrongCitiesSprite;
    public Sprite railsPaintedSprite;
    public Sprite spendMoneySprite;

    /// <summary>
    /// Widths of these bars are recomputed every Update to cover screen area outside the 16:9
    /// region.
    /// </summary>
    public RectTransform[] blackBars;
#pragma warning restore 0649

    /* Seconds without user input after which the interaction mode goes back to path control.
    */
    private const float InactiveTimeout = 10;
    // Used to compute interface size according to current resolution:
    private const int InterfaceScaleStartWidth = 1920;

    /// <summary>
    /// Only non-null while a left press holds a cell the current mode accepted; OnPointerUp clears
    /// it.
    /// </summary>
    private Cell _interactiveCell;  // This cell, that we touched than held but not released yet
    /// <summary>
    /// Screen position used as the previous point for camera panning; updated on press and on each
    /// drag step.
    /// </summary>
    private Vector3 _prevCursorPos;   // Previous position of cursor in pixels
    private bool _mousePressed;     // Mouse button holded, user pressed his finger on screen
    public bool movingCamera { get; private set; }   // Player drags the camera
    /// <summary>
    /// Starts at 0, so the first Update always applies the interface scaling.
    /// </summary>
    private int _screenWidth;   // We need to recompute interface size on every change of this variable

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Alpha is 1 - t, so the fader goes from opaque toward transparent as the tween runs.
        // IgnorePointerEvents is added only on the last step.
        Tweener.Start(1f, (t, info) => {
            fader.gameObject.SetActive(true);
            fader.color = new Color(0f, 0f, 0f, 1f - t);
            if (info.last) {
                fader.gameObject.AddComponent<IgnorePointerEvents>();
            }
        });
    }

    /// <summary>
    /// Removes the IgnorePointerEvents component first, then raises alpha with t and calls the
    /// callback once, on the tween's last step.
    /// </summary>
    public void FadeOut(System.Action callback)
    {
        var ipe = fader.gameObject.GetComponent<IgnorePointerEvents>();
        if (ipe != null) {
            Destroy(ipe);
        }

        Tweener.Start(1f, (t, info) => {
            fader.color = new Color(0f, 0f, 0f, t);
            if (info.last) {
                callback();
            }
        });
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Reverts to path control only when no cell is held, so a press in progress is never cut off
    /// by the timeout.
    /// </summary>
    void FixedUpdate()
    {
        // Allow only path controling when game somewhat idle to prevent cheating
        if (The.Game.LevelTime - The.Game.LastActivityTime > InactiveTimeout &&
            The.Game.InteractionMode != InteractionMode.PathControl &&
            _interactiveCell == null) {
            The.Game.InteractionMode = InteractionMode.PathControl;
        }
    }

    void Update()
    {
        // Scale interface on resize
        if (_screenWidth != Screen.width) {
            _screenWidth = Screen.width;
            // Without a CanvasScaler nothing is scaled, but the width is still stored, so no retry
            // happens until the width changes again.
            var scaler = this.GetComponent<CanvasScaler>();
            if (scaler) {
                var screenSizeRatio = Mathf.Max(1, _screenWidth / (1f * InterfaceScaleStartWidth));
                scaler.scaleFactor = 0.75f * screenSizeRatio;
            }
        }

        // Called every frame, so camera drags and edge scrolling run even when no pointer event
        // arrives.
        OnPointerMove();
        // Setting up black bars size in screen space camera coords:
        float screenVisibleWidth = Screen.height / 9f * 16f;
        float screenInvisibleWidth = (Screen.width - screenVisibleWidth);
        var blackBarScreenWidth = Mathf.Max(0f, screenInvisibleWidth * 0.5f);
        var blackBarCanvasWidth = (blackBarScreenWidth / this.transform.localScale.x);

        foreach (RectTransform blackBar in this.blackBars) {
            Vector2 size = blackBar.sizeDelta;
            size.x = blackBarCanvasWidth;
            blackBar.sizeDelta = size;
        }

        // Moving toolbar:
        RectTransform toolbarRect = toolbar.gameObject.GetRectTransform();
        // Fraction of screen width covered by one bar; in the example 320 / 2560 = 0.125, so the
        // toolbar spans anchors 0.125 to 0.875.
        float toolbarBorderMax = (blackBarScreenWidth / Screen.width);

        toolbarRect.SetMinAnchorX(toolbarBorderMax);
        toolbarRect.SetMaxAnchorX(1f - toolbarBorderMax);

        // Moving gauge
        RectTransform gaugeRect = toolbar.gauge.GetRectTransform();
        // Shifts the gauge by the bar width in canvas units so it keeps the same distance from the
        // visible area.
        gaugeRect.SetAnchoredPositionX(-blackBarCanvasWidth);

    }

    /// <summary>
    /// Any button marks the press and stores the cursor; only the left button (0) looks for a cell
    /// or starts a camera drag.
    /// </summary>
    public void OnPointerDown()
    {
        this._mousePressed = true;
        this._prevCursorPos = Utils.MousePos;
            
        if (Utils.MouseButton == 0) {
            // Find cell prefab under cursor:
            this._interactiveCell = null;
            this.movingCamera = false;
            bool didFindInteractiveThing = false;
            Ray ray = Utils.GetRayFromCursor(Utils.MousePos);

            if (!didFindInteractiveThing) {
                // Search rails: Tiled 1th level grid, built as a 3D object
                float rayDistance;
                // Rails lie on a horizontal plane at railsSurfaceHeight. Raycast fails when the
                // ray is parallel to or points away from it, leaving the cell null.
                if (new Plane(Vector3.up, new Vector3(0, The.Game.Config.railsSurfaceHeight, 0)).Raycast(ray, out rayDistance)) {
                    this._interactiveCell = The.Game.World.GetCellAtPoint(ray.GetPoint(rayDistance), false);
                }

                if (this._interactiveCell != null) {
                    switch (The.Game.InteractionMode) {
                        // Path control keeps only swappable cells; the swap itself happens on
                        // release.
                        case InteractionMode.PathControl:
                            if (!this._interactiveCell.RailPair.AllowSwap) {
                                this._interactiveCell = null;
                            }

                            break;
                        case InteractionMode.RailPainting:
                            // If the painter will not move to this cell, the press swaps the
                            // cell's rails when allowed and drops the cell, so no painting drag
                            // follows.
                            if (!The.Game.Painter.MoveToCell(this._interactiveCell, 0)) {
                                if (this._interactiveCell.RailPair.AllowSwap) {
                                    CommonAudio.SwitchRails();
                                    this._interactiveCell.RailPair.Swap();
                                }

                                this._interactiveCell = null;
                            }

                            break;
                        case InteractionMode.ObjectsErasing:
                            // Erasing keeps the cell only if it has deletables or a non-zero rail
                            // mask and lies inside the build area.
                            if ((this._interactiveCell.deletables.Count == 0 && this._interactiveCell.RailPair.Mask == 0) ||
                                _interactiveCell.OutOfBuildArea) {
                                this._interactiveCell = null;
                            }
                            break;
                    }
                }

                didFindInteractiveThing = this._interactiveCell != null;
            }

            // Nothing interactive was hit, so this press drags the camera instead.
            if (!didFindInteractiveThing) {
                this.movingCamera = true;
            }
        }
    }

    public void OnPointerMove()
    {
        // Three cases: pressed with a held cell (mode action), pressed while dragging the camera
        // (pan), or not pressed (edge scrolling).
        if (this._mousePressed) {
            if (this._interactiveCell != null) {
                switch (The.Game.InteractionMode) {
                    case InteractionMode.PathControl:
                        // Nothing to do
                        break;
                    case InteractionMode.RailPainting:
                        // Raycast current cell:
                        Ray ray = Utils.GetRayFromCursor(Utils.MousePos);
                        Plane plane = new Plane(Vector3.up, new Vector3(0, The.Game.Config.railsSurfaceHeight, 0));
                        float rayDistance;

                        if (plane.Raycast(ray, out rayDistance)) {
                            Vector3 rayPoint = ray.GetPoint(rayDistance);
                            Cell currentCell = The.Game.World.GetCellAtPoint(rayPoint, false);
                            if (currentCell != null) {
                                // Passes the squared distance from the cell centre to the hit
                                // point along with the cell the cursor is now over.
                                The.Game.Painter.MoveToCell(currentCell, MathUtils.DistanceSquare(currentCell.Bounds.center, rayPoint));
                            }
                        }

                        break;
                    case InteractionMode.ObjectsErasing:
                        break;
                }
            }
            else if (this.movingCamera) {
                // Finds the ground points under the old and new cursor positions and moves the
                // camera by their difference. The point grabbed stays under the cursor, and
                // zeroing y keeps the camera height.
                Vector3 a = Utils.GetPointUnderCursor(this._prevCursorPos);
                this._prevCursorPos = Utils.MousePos;
                Vector3 b = Utils.GetPointUnderCursor(this._prevCursorPos);
                Vector3 d = (b - a);
                d.y = 0;
                Camera.main.transform.position -= d;
            }
        }
        else {
            // Edge scrolling triggers within 1 px of the left or bottom edge and 2 px of the right
            // or top edge. Scaling by smoothDeltaTime keeps the speed per second, not per frame.
            Vector3 coords = Utils.MousePos;
            Vector3 moveDirection = Vector3.zero;
            if (coords.x <= 1f) {
                moveDirection.x = -1f;
            }
            else if (coords.x >= Screen.width - 2) {
                moveDirection.x = 1f;
            }
            if (coords.y <= 1f) {
                // Screen y grows upward, so the bottom edge maps to +z and the top edge to -z.
                moveDirection.z = 1f;
            }
            else if (coords.y >= Screen.height - 2) {
                moveDirection.z = -1f;
            }
            Camera.main.transform.position += moveDirection * Settings.ScrollSpeed * Time.smoothDeltaTime;
        }
    }

    /// <summary>
    /// A left release applies the held cell's action and always ends a camera drag; a right release
    /// cancels a path being painted. _mousePressed is cleared for any button.
    /// </summary>
    public void OnPointerUp()
    {
        if (Utils.MouseButton == 0) {
            if (this._interactiveCell != null) {
                switch (The.Game.InteractionMode) {
                    case InteractionMode.PathControl:
                        // Swaps on release, then raises RailsSwitched only when it has
                        // subscribers.
                        if (this._interactiveCell.RailPair.AllowSwap) {
                            this._interactiveCell.RailPair.Swap();
                            CommonAudio.SwitchRails();
                            if (The.Game.RailsSwitched != null) {
                                The.Game.RailsSwitched();
                            }
                        }

                        break;
                    case InteractionMode.RailPainting:
                        // Finishes the current path and starts a fresh one for the next drag.
                        // RailPainted is what TutorialUI listens to for its first two steps.
                        The.Game.Painter.FinishPath();
                        The.Game.Painter.StartPath();
                        if (The.Game.RailPainted != null) {
                            The.Game.RailPainted();
                        }

                        break;
                    case InteractionMode.ObjectsErasing:
                        The.Game.GridMeshIsDirty = true;
                        if (_interactiveCell != null &&
                            !_interactiveCell.deleteRestricted &&
                            !_interactiveCell.OutOfBuildArea) {
                            // Sums the penalties of everything on the cell. Clearing needs the sum
                            // strictly below current money, so a penalty of 100 with 100 money
                            // leaves the cell intact.
                            int penalty = 0;
                            foreach (var d in _interactiveCell.deletables) {
                                penalty += d.penalty;
                            }

                            if (penalty < The.Game.Money.Value) {
                                The.Game.Eraser.ClearCell(this._interactiveCell, true, true);
                            }
                        }

                        break;
                }

                this._interactiveCell = null;
                // Only presses that held a cell count as activity for the idle timeout; camera
                // drags do not.
                The.Game.LastActivityTime = The.Game.LevelTime;
            }

            this.movingCamera = false;
        }
        else if (Utils.MouseButton == 1) {
            // Right button in rail-painting mode drops the unfinished path and marks the grid mesh
            // for a rebuild.
            if (The.Game.InteractionMode == InteractionMode.RailPainting) {
                The.Game.Painter.CancelPath();
                The.Game.GridMeshIsDirty = true;
            }
        }

        this._mousePressed = false;
    }
}
