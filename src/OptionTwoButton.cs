/*
 * Splits input into a confirm side (A) and a cancel side (B) and reports them as
 * "ButtonAWasPressed" or "ButtonBWasPressed" messages to this GameObject's components. A new
 * touch, a left click, and the M, Space, Menu and first remapped bindings count as A. A right
 * click, Escape and the second remapped binding count as B.
 */
using UnityEngine;
using InControl;
using GameGlobals = HSGlobals.GameGlobals;

public class OptionTwoButton : MonoBehaviour {
    public class ControlActions : PlayerActionSet {
        public PlayerAction ButtonA;
        public PlayerAction ButtonB;

        public ControlActions() {
            ButtonA = CreatePlayerAction("ButtonA");
            ButtonB = CreatePlayerAction("ButtonB");
        }
    }

    private ControlActions m_ControlActions;
    /// <summary>
    /// Set on the first frame a touch appears and cleared once all touches lift, so a held finger
    /// sends A only once.
    /// </summary>
    private bool m_TouchDown;

	// Use this for initialization
	void Start () {
        m_ControlActions = new ControlActions();
        m_ControlActions.ButtonA.AddDefaultBinding(Key.M);
        m_ControlActions.ButtonA.AddDefaultBinding(Key.Space);
        m_ControlActions.ButtonA.AddDefaultBinding(GameGlobals.RemappedAction1);
        m_ControlActions.ButtonA.AddDefaultBinding(InputControlType.Menu);

        m_ControlActions.ButtonB.AddDefaultBinding(Key.Escape);
        m_ControlActions.ButtonB.AddDefaultBinding(GameGlobals.RemappedAction2);
	}
	
	void Update () {
        bool anyButtonA = false;
        bool anyButtonB = false;

        // Touches only ever count as A, so on a touch-only device the B side can be reached only
        // through its bindings.
        if (m_TouchDown == false) {
            if (Input.touchSupported && Input.touchCount != 0) {
                m_TouchDown = true;
                anyButtonA = true;
            }
        }

        if (Input.touchSupported && Input.touchCount == 0) {
            m_TouchDown = false;
        }

        if (Input.GetMouseButtonDown(0)) {
            anyButtonA = true;
        }
        if (Input.GetMouseButtonDown(1)) {
            anyButtonB = true;
        }

        if (m_ControlActions.ButtonA.WasPressed) {
            anyButtonA = true;
        }
        if (m_ControlActions.ButtonB.WasPressed) {
            anyButtonB = true;
        }

        // A wins when both sides are pressed in the same frame, so at most one message is sent per
        // frame.
        if (anyButtonA) {
            SendMessage("ButtonAWasPressed", SendMessageOptions.DontRequireReceiver);
        }
        else if (anyButtonB) {
            SendMessage("ButtonBWasPressed", SendMessageOptions.DontRequireReceiver);
        }
	}

    /// <summary>
    /// The set is only created in Start, so the null check covers a component destroyed before
    /// Start ran.
    /// </summary>
    void OnDestroy () {
        if (m_ControlActions != null) {
            m_ControlActions.Destroy();
            m_ControlActions = null;
        }
    }
}
