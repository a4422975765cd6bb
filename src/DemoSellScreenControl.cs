/*
 * Returns from the demo sell screen to the title scene when the player continues. Start binds one
 * continue action to keys and to the gamepad triggers and bumpers, and OnDestroy releases it.
 * Update sets the active device every frame and ignores input while a system prompt is shown. A
 * left click, or the action being held, starts a fade to the "Title" scene.
 */
using UnityEngine;
using InControl;

public class DemoSellScreenControl : MonoBehaviour
{

    public class ControlActions : PlayerActionSet
    {
        public PlayerAction ContinueButton;

        public ControlActions()
        {
            ContinueButton = CreatePlayerAction("ContinueButton");
        }
    }

    ControlActions m_ControlActions;

    void Start()
    {
        m_ControlActions = new ControlActions();

        m_ControlActions.ContinueButton.AddDefaultBinding(Key.M);
        m_ControlActions.ContinueButton.AddDefaultBinding(Key.Space);
        m_ControlActions.ContinueButton.AddDefaultBinding(HSGlobals.GameGlobals.RemappedAction1);

        m_ControlActions.ContinueButton.AddDefaultBinding(InputControlType.LeftTrigger);
        m_ControlActions.ContinueButton.AddDefaultBinding(InputControlType.RightTrigger);
        m_ControlActions.ContinueButton.AddDefaultBinding(InputControlType.LeftBumper);
        m_ControlActions.ContinueButton.AddDefaultBinding(InputControlType.RightBumper);
    }

    void OnDestroy()
    {
        if (m_ControlActions != null)
        {
            m_ControlActions.Destroy();
            m_ControlActions = null;
        }
    }

    void LoadTitleScene()
    {
        SceneFader.Instance.FadeToScene("Title", false);
    }

    void Update()
    {
        m_ControlActions.Device = PlatformUserManager.GetActiveInputDevice();

        // System prompt is displayed
        if (HSGlobals.GameGlobals.IsSystemPromptDisplayed == true)
        {
            return;
        }

        bool doContinue = false;

        //----
        // 1. Mouse
        //----
        if (Input.GetMouseButtonDown(0))
        {
            doContinue = true;
        }

        //----
        // 2. Keyboard/Gamepad
        //----
        if (m_ControlActions.ContinueButton.IsPressed == true)
        {
            // IsPressed is true on every frame the button is held, so LoadTitleScene runs on each
            // of those frames.
            doContinue = true;
        }

        //----
        // 3. Load title scene
        //----
        if (doContinue == true)
        {
            LoadTitleScene();
        }

    }
}
