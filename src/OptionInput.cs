/*
 * Polls menu input each frame and forwards it to whichever MenuSelector reports itself selected.
 * Keyboard, gamepad and remapped bindings are gathered into one InControl action set, which is
 * built in Start and bound to the active platform device at the top of each Update. Update then
 * refreshes the static touch flag, passes on the pointer position, repeats directional moves at a
 * throttled rate and fires at most one press-type action per frame. Nothing is processed while a
 * system prompt is shown or while no selector is selected, and the action set is destroyed in
 * OnDestroy.
 */
using InControl;
using UnityEngine;
using GameGlobals = HSGlobals.GameGlobals;

public class OptionInput : MonoBehaviour {
    #region Variables (private)
    /// <summary>
    /// Captured once in Awake, so selectors created after that are never returned by
    /// CurrentMenuSelector.
    /// </summary>
    MenuSelector[] m_MenuSelectors;
    #endregion

    #region Input Control Stucture
    /// <summary>
    /// Named actions whose default bindings are added in Start. The string passed to each
    /// CreatePlayerAction call is that action's name within the set.
    /// </summary>
    public class ControlActions : PlayerActionSet {
        public PlayerAction Left;
        public PlayerAction Right;
        public PlayerAction Up;
        public PlayerAction Down;
        public PlayerAction TriggerRight;
        public PlayerAction TriggerLeft;
        public PlayerAction Select;
        public PlayerAction Back;
        public PlayerAction UnPause;

        public ControlActions() {
            Left = CreatePlayerAction("Move Left");
            Right = CreatePlayerAction("Move Right");
            Up = CreatePlayerAction("Move Up");
            Down = CreatePlayerAction("Move Down");
            TriggerLeft = CreatePlayerAction("Trigger Left");
            TriggerRight = CreatePlayerAction("Trigger Right");
            Select = CreatePlayerAction("Select");
            Back = CreatePlayerAction("Back");
            UnPause = CreatePlayerAction("UnPause");
        }
    }

    private ControlActions m_ControlActions;
    #endregion

    /// <summary>
    /// Written by UpdateControlInputType on every frame that gets past Update's early returns. It
    /// is public and static, so it can be read without an instance.
    /// </summary>
    public static bool ControlsAreTouch = false;

    /// <summary>
    /// An action's value must exceed this for a move to register, so stick drift at or below 0.25
    /// is ignored.
    /// </summary>
    public float ControlDeadZone = 0.25f;
    /// <summary>
    /// Minimum number of seconds between directional moves while a direction stays held.
    /// </summary>
    public float InputRepeatRate = 0.25f;

    private Vector3 m_MousePosition;
    private Vector3 m_PointerPosition;
    /// <summary>
    /// Real time of the last directional move. A value of 0 means no move yet and lets the first
    /// move through at once.
    /// </summary>
    private float _LastInputTime;
    /// <summary>
    /// Uses unscaled real time, so repeats are unaffected by timeScale. For example, a move at 5.0
    /// with a rate of 0.25 blocks further moves until the clock passes 5.25.
    /// </summary>
    private bool HasLastInputTimeElapsed {
        get {
            if (_LastInputTime == 0f) {
                return true;
            }
            else {
                if (Time.realtimeSinceStartup - _LastInputTime > InputRepeatRate) {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Returns the first selected entry in the array captured in Awake, or null if none is
    /// selected. It is re-evaluated on every access, so a selection change takes effect within the
    /// same frame.
    /// </summary>
    MenuSelector CurrentMenuSelector {
        get {
            MenuSelector ret = null;
            foreach (MenuSelector ms in m_MenuSelectors) {
                if (ms.IsSelected) {
                    ret = ms;
                    break;
                }
            }
            return ret;
        }
    }

    void Awake() {
        m_MenuSelectors = FindObjectsOfType<MenuSelector>();
    }

	// Use this for initialization
	void Start () {
        m_ControlActions = new ControlActions();

        // Each direction listens to the arrow keys, WASD, the left stick and the D-pad. The
        // GameGlobals remapped actions extend Select and Back.
        m_ControlActions.Left.AddDefaultBinding(Key.LeftArrow);
        m_ControlActions.Left.AddDefaultBinding(Key.A);
        m_ControlActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        m_ControlActions.Left.AddDefaultBinding(InputControlType.DPadLeft);

        m_ControlActions.Right.AddDefaultBinding(Key.RightArrow);
        m_ControlActions.Right.AddDefaultBinding(Key.D);
        m_ControlActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        m_ControlActions.Right.AddDefaultBinding(InputControlType.DPadRight);

        m_ControlActions.Up.AddDefaultBinding(Key.UpArrow);
        m_ControlActions.Up.AddDefaultBinding(Key.W);
        m_ControlActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        m_ControlActions.Up.AddDefaultBinding(InputControlType.DPadUp);

        m_ControlActions.Down.AddDefaultBinding(Key.DownArrow);
        m_ControlActions.Down.AddDefaultBinding(Key.S);
        m_ControlActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
        m_ControlActions.Down.AddDefaultBinding(InputControlType.DPadDown);

        m_ControlActions.TriggerLeft.AddDefaultBinding(InputControlType.LeftTrigger);
        m_ControlActions.TriggerLeft.AddDefaultBinding(InputControlType.LeftBumper);
        m_ControlActions.TriggerRight.AddDefaultBinding(InputControlType.RightTrigger);
        m_ControlActions.TriggerRight.AddDefaultBinding(InputControlType.RightBumper);

        m_ControlActions.Select.AddDefaultBinding(Key.Z);
        m_ControlActions.Select.AddDefaultBinding(Key.M);
        m_ControlActions.Select.AddDefaultBinding(Key.Space);
        m_ControlActions.Select.AddDefaultBinding(Key.Return);
        m_ControlActions.Select.AddDefaultBinding(GameGlobals.RemappedAction1);
        m_ControlActions.Back.AddDefaultBinding(Key.Escape);
        m_ControlActions.Back.AddDefaultBinding(GameGlobals.RemappedAction2);
        m_ControlActions.UnPause.AddDefaultBinding(Key.P);
        m_ControlActions.UnPause.AddDefaultBinding(Key.H);
        m_ControlActions.UnPause.AddDefaultBinding(InputControlType.Command);
        m_ControlActions.UnPause.AddDefaultBinding(InputControlType.Menu);

        // Touch controls are switched on only when the game runs from touch and the device reports
        // touch support.
        if (GameGlobals.RunFromTouch && Input.touchSupported) {
            TouchManager.ControlsEnabled = true;
        }
        else {
            TouchManager.ControlsEnabled = false;
        }
    }
	
    /// <summary>
    /// Only acts when running from touch. With a touch present, it stores the first touch's
    /// position and sets touchEnded when that touch lifts. Otherwise it resends the last stored
    /// position with hasTouch false, so the selector is still called every frame.
    /// </summary>
    void HandlePointerEvents() {
        if (!GameGlobals.RunFromTouch) {
            return;
        }

        if(CurrentMenuSelector == null) {
            return;
        }

        bool hasTouch = false;
        bool touchEnded = false;

        if (Input.touchSupported && TouchManager.TouchCount != 0) {
            hasTouch = true;
            InControl.Touch t = TouchManager.Touches[0];
            m_PointerPosition = TouchManager.Touches[0].position;
            touchEnded = t.phase == TouchPhase.Ended;
        }

        CurrentMenuSelector.HandlePointerEvent(m_PointerPosition, touchEnded, hasTouch);
    }

    void OnDestroy() {
        if (m_ControlActions != null) {
            // Destroys the action set created in Start. The null check covers a component
            // destroyed before Start ran.
            m_ControlActions.Destroy();
            m_ControlActions = null;
        }
    }

	// Update is called once per frame
	void Update () {
        // The device is assigned before the early returns, so the action set tracks the active
        // device even while input is blocked.
        m_ControlActions.Device = PlatformUserManager.GetActiveInputDevice();

        if(GameGlobals.IsSystemPromptDisplayed) {
            return;
        }

        if (CurrentMenuSelector == null) {
            return;
        }

        TouchManager.ControlsEnabled = false;

        // The input type is refreshed before the handlers run, and movement is handled before
        // presses, so a move and a select can both act in the same frame.
        UpdateControlInputType();

        HandlePointerEvents();
        HandleInputMovement();
        HandleInputSelect();
	}

    void UpdateControlInputType() {
        bool hasTouchControl = TouchManager.ControlsEnabled;

        // The directional action values are non-negative, so this sum is above 0 whenever any
        // direction has any input.
        float axisButton = Mathf.Abs(
            (float)m_ControlActions.Left +
            (float)m_ControlActions.Up +
            (float)m_ControlActions.Right +
            (float)m_ControlActions.Down
        );

        // Any button or direction on the active device switches to non-touch. A current touch then
        // overrides that, and a platform without touch support always ends as non-touch.
        if (InputManager.ActiveDevice != null) {
            if (InputManager.ActiveDevice.AnyButton.IsPressed || axisButton > 0.0f) {
                hasTouchControl = false;
            }
        }

        if (TouchManager.TouchCount != 0) {
            hasTouchControl = true;
        }

        if (!Input.touchSupported) {
            hasTouchControl = false;
        }

        ControlsAreTouch = hasTouchControl;
    }

    /// <summary>
    /// Directions are checked in the fixed order left, right, up, down, and only the first above
    /// the dead zone acts; a stick pushed left and up therefore moves left. Each move clears the
    /// stored pointer position and restarts the repeat timer.
    /// </summary>
    void HandleInputMovement() {
        if (HasLastInputTimeElapsed == false) {
            return;
        }

        if ((float)m_ControlActions.Left > ControlDeadZone) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionLeft();
            _LastInputTime = Time.realtimeSinceStartup;
        }
        else if ((float)m_ControlActions.Right > ControlDeadZone) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionRight();
            _LastInputTime = Time.realtimeSinceStartup;
        }
        else if ((float)m_ControlActions.Up > ControlDeadZone) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionUp();
            _LastInputTime = Time.realtimeSinceStartup;
        }
        else if ((float)m_ControlActions.Down > ControlDeadZone) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionDown();
            _LastInputTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Uses WasPressed, so each action fires once per press rather than repeating. The else-if
    /// chain lets only the highest-priority press act in a frame, in the order select, back,
    /// unpause, left trigger, right trigger.
    /// </summary>
    void HandleInputSelect() {
        if (m_ControlActions.Select.WasPressed) {
            m_PointerPosition = Vector3.zero;
            // NotTouch tells the selector that this select came from a button, not a pointer.
            CurrentMenuSelector.PerformActionSelect(MenuSelector.ActionFromType.NotTouch);
        }
        else if (m_ControlActions.Back.WasPressed) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionBack();
        }
        else if (m_ControlActions.UnPause.WasPressed) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionUnPause();
        }

        else if (m_ControlActions.TriggerLeft.WasPressed) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionTriggerLeft();
        }
        else if (m_ControlActions.TriggerRight.WasPressed) {
            m_PointerPosition = Vector3.zero;
            CurrentMenuSelector.PerformActionTriggerRight();
        }
    }
}
