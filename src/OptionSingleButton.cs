/*
 * Turns any confirm or cancel key, a new touch or a left click into a single "ButtonWasPressed"
 * message sent to the components on this GameObject. The action set is created in Start, pointed
 * at the active device in each Update, and destroyed along with the component.
 */
using InControl;
using UnityEngine;
using GameGlobals = HSGlobals.GameGlobals;

public class OptionSingleButton : MonoBehaviour {
    public class ControlActions : PlayerActionSet {
        public PlayerAction Button;

        public ControlActions() {
            Button = CreatePlayerAction("Button");
        }
    }

    private ControlActions m_ControlActions;
    /// <summary>
    /// Latched while a finger is down, so only the first frame of a touch counts. It is cleared
    /// once no touches remain.
    /// </summary>
    private bool m_TouchDown;

	void Start () {
        m_ControlActions = new ControlActions();
        m_ControlActions.Button.AddDefaultBinding(Key.M);
        m_ControlActions.Button.AddDefaultBinding(Key.Space);
        m_ControlActions.Button.AddDefaultBinding(GameGlobals.RemappedAction1);
        // Escape and the second remapped action are bound to the same action, so confirm-style and
        // cancel-style inputs send the same message.
        m_ControlActions.Button.AddDefaultBinding(Key.Escape);
        m_ControlActions.Button.AddDefaultBinding(GameGlobals.RemappedAction2);
        m_ControlActions.Button.AddDefaultBinding(InputControlType.Menu);
	}

    void OnDestroy () {
        if (m_ControlActions != null) {
            m_ControlActions.Destroy();
            m_ControlActions = null;
        }
    }
	
	void Update () {
        m_ControlActions.Device = PlatformUserManager.GetActiveInputDevice();

        bool anyButton = false;

        if (m_TouchDown == false) {
            if (Input.touchSupported && Input.touchCount != 0) {
                m_TouchDown = true;
                anyButton = true;
            }
        }

        if (Input.touchSupported && Input.touchCount == 0) {
            m_TouchDown = false;
        }

        if (Input.GetMouseButtonDown(0)) {
            anyButton = true;
        }

        if (m_ControlActions.Button.WasPressed) {
            anyButton = true;
        }

        if (anyButton) {
            // SendMessage reaches every component on this GameObject that has a ButtonWasPressed
            // method. DontRequireReceiver means no error is raised if none does.
            SendMessage("ButtonWasPressed", SendMessageOptions.DontRequireReceiver);
        }
	}
}
