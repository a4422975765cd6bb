/*
 * Sends the game to the Video scene after a timeout. The timeout is either a fixed time from scene
 * start or a span with no player input that any press restarts. Start disables the component, and
 * with it Update, when GameGlobals.AllowDemoVideo is false.
 */
using HSGlobals;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoVideoTimeOut : MonoBehaviour
{
    public enum VideoTimeOutType { Time, NoInput }

    public float _ShowVideoTimeOut;
    public float _NoInputTime;
    public VideoTimeOutType _timeOutType;
    /// <summary>
    /// Absolute Time.time at which the Video scene loads.
    /// </summary>
    float _timeOutTime;

    private void Start()
    {
        this.enabled = GameGlobals.AllowDemoVideo;
        switch (_timeOutType)
        {
            case VideoTimeOutType.Time:
                _timeOutTime = Time.time + _ShowVideoTimeOut;
                break;
            case VideoTimeOutType.NoInput:
                _timeOutTime = Time.time + _NoInputTime;
                break;
            default:
                break;
        }
    }

    void Update()
    {
        switch (_timeOutType)
        {
            case VideoTimeOutType.Time:
                if (Time.time > _timeOutTime)
                {
                    SceneManager.LoadScene("Scenes/Video");
                }
                break;
            case VideoTimeOutType.NoInput:
                // Any press pushes the deadline forward: with _NoInputTime 30, a press at t=100
                // moves it to 130.
                if(CheckButtonPress()) _timeOutTime = Time.time + _NoInputTime;
                if (Time.time > _timeOutTime)
                {
                    SceneManager.LoadScene("Scenes/Video");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Checks the button press.
    /// 
    /// http://forum.unity3d.com/threads/determining-if-any-key-is-pressed-from-specific-controller-using-incontrol.329637/
    /// http://forum.unity3d.com/threads/quick-way-to-check-if-any-key-is-pressed.120769/
    /// </summary>
    /// <returns><c>true</c>, if button press was checked, <c>false</c> otherwise.</returns>
    private static bool CheckButtonPress()
    {
        // Checks every control type on every InControl device, then the legacy Input.anyKey for
        // keyboard and mouse. It returns on the first pressed control found.
        for (int i = 0; i < InputManager.Devices.Count; ++i)
        {
            InputDevice device = InputManager.Devices[i];
            
            foreach (object controlType in System.Enum.GetValues(typeof(InputControlType)))
            {
                InputControl ctrl = device.GetControl((InputControlType)controlType);

                if (ctrl.IsPressed)
                {
                    return true;
                }
            }
        }
        if (Input.anyKey == true)
        {
            return true;
        }
        return false;
    }
}
