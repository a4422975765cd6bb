/*
 * Turns a touch, a left mouse click, or one of several keys and controller buttons into a
 * SystemButtonWasPressed message to this object's components, but only while the global
 * system-prompt flag is set. Start builds an InControl action set with its default bindings,
 * Update polls it each frame, and OnDestroy releases it.
 */
using UnityEngine;

public class OptionSystemButton : MonoBehaviour
{
    /// <summary>
    /// Wraps a single InControl action so that every system-button binding reports through one
    /// WasPressed check.
    /// </summary>
    public class ControlActions : InControl.PlayerActionSet
    {
        public InControl.PlayerAction SystemButton;

        public ControlActions()
        {
            SystemButton = CreatePlayerAction("SystemButton");
        }
    }

    private ControlActions m_ControlActions;

    void Start () {
        m_ControlActions = new ControlActions();
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.Key.M);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.Key.Space);
        m_ControlActions.SystemButton.AddDefaultBinding(HSGlobals.GameGlobals.RemappedAction1);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.InputControlType.LeftTrigger);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.InputControlType.RightTrigger);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.InputControlType.LeftBumper);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.InputControlType.RightBumper);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.Key.Escape);
        m_ControlActions.SystemButton.AddDefaultBinding(HSGlobals.GameGlobals.RemappedAction2);
        m_ControlActions.SystemButton.AddDefaultBinding(InControl.InputControlType.Menu);
    }

    void OnDestroy () {
        if (m_ControlActions != null)
        {
            // Releasing the set here ties its lifetime to this component, and nulling the field
            // keeps it from being released twice.
            m_ControlActions.Destroy();
            m_ControlActions = null;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Input is ignored while no prompt is shown, so presses elsewhere in the game never reach
        // a handler.
        if (!HSGlobals.GameGlobals.IsSystemPromptDisplayed)
        {
            return;
        }

        bool check = false;
        if (Input.touchSupported)
        {
            // Any finger on the screen counts, held or new, so a touch fires on every frame it
            // persists, unlike the mouse and action checks, which fire only on the frame of the
            // press.
            if (Input.touchCount > 0)
            {
                check = true;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            check = true;
        }

        if (m_ControlActions.SystemButton.WasPressed)
        {
            check = true;
        }

        if (check)
        {
            // DontRequireReceiver lets this run on objects that have no handler.
            SendMessage("SystemButtonWasPressed", SendMessageOptions.DontRequireReceiver);
        }
    }
}
