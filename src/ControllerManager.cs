/*
 * Watches the active input device once per frame through a three-state machine held in _state. It
 * first waits for the device to be attached, then watches for it to go missing. On loss it shows a
 * system prompt asking for reconnection and waits until the device returns or the prompt is
 * closed, then resumes watching. Losing the active user while watching sends it back to waiting
 * for an attach.
 */
using UnityEngine;

public class ControllerManager : MonoBehaviour
{
    enum State
    {
        WaitingForControllerAttach,
        WaitingForControllerRemoval,
        WaitingForControllerReAttach
    }

    State _state;

    void Start()
    {
        Start_WaitingForControllerAttach();
    }

    void Start_WaitingForControllerAttach()
    {
        _state = State.WaitingForControllerAttach;
    }

    void Start_WaitingForControllerRemoval()
    {
        _state = State.WaitingForControllerRemoval;
    }

    void Start_WaitingForControllerReAttach()
    {
        SceneUtils.SystemPrompt("A wireless controller has been disconnected. Please reconnect it.", string.Empty, string.Empty);
        _state = State.WaitingForControllerReAttach;
    }

    void Update()
    {
        InControl.InputDevice device = PlatformUserManager.GetActiveInputDevice();

        switch (_state)
        {
            case State.WaitingForControllerAttach:

                if (device != null && device.IsAttached)
                {
                    Start_WaitingForControllerRemoval();
                }
                break;

            case State.WaitingForControllerRemoval:

                // With no active user the detach check is skipped for this frame, so a sign-out
                // does not raise the reconnect prompt.
                if (PlatformUserManager.GetActiveUser() == null)
                {
                    Start_WaitingForControllerAttach();
                    return;
                }

                if (device == null || !device.IsAttached)
                {
                    Start_WaitingForControllerReAttach();
                }
                break;

            case State.WaitingForControllerReAttach:

                // Closing the prompt resumes watching even while the device is still missing; the
                // attach check below runs in the same frame either way.
                if (!HSGlobals.GameGlobals.IsSystemPromptDisplayed)
                {
                    Start_WaitingForControllerRemoval();
                }

                if (device != null && device.IsAttached)
                {
                    SceneUtils.CancelSystemPrompt();
                    Start_WaitingForControllerRemoval();
                }
                break;
        }
    }
}
