/*
 * Reads touch, mouse, keyboard and gamepad input on the credits scene and forwards it as messages
 * to this GameObject's components. Start builds an InControl action set with speed and back
 * bindings, and OnDestroy releases it. Update points the set at the active device every frame and
 * ignores input while a system prompt is shown. It then merges the sources into two flags and
 * sends at most one message, with speed taking precedence over back.
 */
using UnityEngine;
using InControl;

public class CreditSceneControls : MonoBehaviour
{

    /// <summary>
    /// Holds the two named actions; their bindings are added in Start.
    /// </summary>
    public class ControlActions : PlayerActionSet
    {
        public PlayerAction SpeedButton;
        public PlayerAction BackButton;

        public ControlActions()
        {
            BackButton = CreatePlayerAction("BackButton");
            SpeedButton = CreatePlayerAction("SpeedButton");
        }
    }

    ControlActions m_ControlActions;

    void Start()
    {
        m_ControlActions = new ControlActions();

        m_ControlActions.SpeedButton.AddDefaultBinding(Key.M);
        m_ControlActions.SpeedButton.AddDefaultBinding(Key.Space);
        m_ControlActions.SpeedButton.AddDefaultBinding(HSGlobals.GameGlobals.RemappedAction1);

        m_ControlActions.SpeedButton.AddDefaultBinding(InputControlType.LeftTrigger);
        m_ControlActions.SpeedButton.AddDefaultBinding(InputControlType.RightTrigger);
        m_ControlActions.SpeedButton.AddDefaultBinding(InputControlType.LeftBumper);
        m_ControlActions.SpeedButton.AddDefaultBinding(InputControlType.RightBumper);

        m_ControlActions.BackButton.AddDefaultBinding(Key.Escape);
        m_ControlActions.BackButton.AddDefaultBinding(HSGlobals.GameGlobals.RemappedAction2);
        m_ControlActions.BackButton.AddDefaultBinding(InputControlType.Menu);
    }

    void OnDestroy()
    {
        if (m_ControlActions != null)
        {
            m_ControlActions.Destroy();
            m_ControlActions = null;
        }
    }

    void Update()
    {
        // Update relies on Start having created the action set.
        m_ControlActions.Device = PlatformUserManager.GetActiveInputDevice();

        // System prompt is displayed
        if (HSGlobals.GameGlobals.IsSystemPromptDisplayed == true)
        {
            return;
        }

        bool doBackButton = false;
        bool doSpeedButton = false;

        //----
        // 1. Touch --- Back
        //----
        if (Input.touchSupported == true)
        {
            // Any finger on the screen counts as back, on every frame it stays down; touch never
            // triggers speed.
            if (Input.touchCount != 0)
            {
                doBackButton = true;
            }
        }

        //----
        // 2. Mouse --- Back
        //----
        if (Input.GetMouseButtonDown(0))
        {
            // A left click counts for the single frame the button goes down.
            doSpeedButton = true;
        }
        else if (Input.GetMouseButtonDown(1))
        {
            doBackButton = true;
        }

        //----
        // 3. Keyboard/Gamepad
        //----
        if (m_ControlActions.SpeedButton.IsPressed == true)
        {
            doSpeedButton = true;
        }
        else if (m_ControlActions.BackButton.WasPressed == true)
        {
            doBackButton = true;
        }

        //----
        // 4. Send to credit scene
        //----
        if (doSpeedButton == true)
        {
            // SendMessage calls the named method on every component of this GameObject; by
            // default, having no receiver is reported as an error.
            SendMessage("SpeedButtonIsPressed");
        }
        else if (doBackButton == true)
        {
            SendMessage("BackButtonWasPressed");
        }

    }
}
