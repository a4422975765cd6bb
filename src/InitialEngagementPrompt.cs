/*
 * Runs the title-screen sign-in step: it waits for a press on any input and finds the platform
 * user tied to that device. It then either hands user and device to PlatformUserManager and starts
 * the title load, or starts Google Play Games authentication, going back to waiting if that fails.
 * The static _firstLaunchOrRelaunch decides whether the prompt shows when a scene starts; sign-out
 * and SwitchProfile set it true again, and reaching the signed-in state clears it. _userSwitch
 * forces the sign-in path and is cleared on exit.
 */
using UnityEngine;

public class InitialEngagementPrompt : MonoBehaviour
{
	public TitleManager _TitleManager;
    public static bool _firstLaunchOrRelaunch = true; // Note that this has to be static as it needs to persist across InitialEngagementPrompt instances. 

    public enum InitialEngagementState
    {
        WaitingForButton,
        WaitingForSignIn,
        SignedIn
    }

    InControl.InputDevice _activeController;
    PlatformUser _activeUser;

    InitialEngagementState _state;


    /// <summary>
    /// Set by SwitchProfile and cleared on exit; while set, a button press goes to sign-in even
    /// when the device already maps to a user.
    /// </summary>
    public static bool _userSwitch;

	public static void SwitchProfile(){
        // Both flags are set before the title scene reloads so its new prompt stays active and
        // takes the sign-in path.
        _firstLaunchOrRelaunch = true;
        _userSwitch = true;
		AssetBundleUtil.LoadScene("Scenes/Title");
	}

    public static void OnUserSignedOut()
    {
        Debug.Log("InitialEngagement::SignedOut.");
        _firstLaunchOrRelaunch = true;
    }

    void Start()
    {
        if (!_firstLaunchOrRelaunch)
        {
            // After the first engagement the prompt is skipped by deactivating it, which also
            // stops Update.
            gameObject.SetActive(false);
        }
    }

    void Update()
    {

        switch (_state)
        {
            case InitialEngagementState.WaitingForButton:
                if (CheckButtonPress(out _activeController))
                    {
                    _activeUser = PlatformUserManager.FindUserByController(_activeController);
                    if (_activeUser != null && !_userSwitch)
                        {
                        _firstLaunchOrRelaunch = false;
                        Start_SignedIn();
                    }
                    else
                    {
                        Start_WaitingForSignIn();
                    }                                      
                }
               
                break;
            case InitialEngagementState.WaitingForSignIn:
                break;
            case InitialEngagementState.SignedIn:
                _firstLaunchOrRelaunch = false;
                break;

        }
    }

    void Start_WaitingForButton()
    {
        _state = InitialEngagementState.WaitingForButton;
    }

    void Start_WaitingForSignIn()
    {
        _state = InitialEngagementState.WaitingForSignIn;
        // Success looks up the active user's player number; failure returns to waiting for a
        // button. The result type passed as 1 is not read.
        GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => { if (success) OnSignInCompleteDelegate(1, PlatformUserManager.GetActiveUser().playerNumber); else Start_WaitingForButton(); }, false);
    }

    void Start_SignedIn()
    {
        _state = InitialEngagementState.SignedIn;
        _firstLaunchOrRelaunch = false;
        ExitInitialEngagementPrompt();
    }

    void OnSignInCompleteDelegate(int resultType, int userID)
    {
        _activeUser = PlatformUserManager.FindUserById(userID);
        if (_activeUser != null)
        {
            Start_SignedIn();
        }
        else
        {
            Start_WaitingForButton();
        }

    }

    void ExitInitialEngagementPrompt()
    {
        // User and device are handed over before the title load starts.
        PlatformUserManager.SetUserAndInputDevice(_activeUser, _activeController);

        _TitleManager.StartLoad();
        gameObject.SetActive(false);
		_userSwitch = false;
    }


    /// <summary>
    /// The first pressed control of the first device in InControl's list wins; if none is pressed,
    /// any keyboard or mouse key counts and the current active device is returned.
    /// </summary>
    static bool CheckButtonPress(out InControl.InputDevice activeInputDevice)
    {
        activeInputDevice = null;

        for (int i = 0; i < InControl.InputManager.Devices.Count; ++i)
        {
            InControl.InputDevice inputDevice = InControl.InputManager.Devices[i];

            foreach (InControl.InputControlType controlType in System.Enum.GetValues(typeof(InControl.InputControlType)))
            {
                InControl.InputControl inputControl = inputDevice.GetControl(controlType);

                if (inputControl.IsPressed)
                {
                    activeInputDevice = inputDevice;
                    return true;
                }
            }
        }

        // Needed for WebGL due to no controller support
        if(Input.anyKey)
        {
            activeInputDevice = InControl.InputManager.ActiveDevice;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only XboxOneInputDevice entries are compared; the result is null when no controller has that
    /// ID.
    /// </summary>
    public static InControl.InputDevice FindInControlInputDeviceFromXboxControllerID(ulong controllerID)
    {
        foreach (InControl.InputDevice device in InControl.InputManager.Devices)
        {
            InControl.XboxOneInputDevice XBXdevice = device as InControl.XboxOneInputDevice;
            if (XBXdevice != null && XBXdevice.ControllerId == controllerID)
            {
                return device;
            }
        }

        return null;
    }
}
