/*
 * Keeps one active user and one controller in static fields. Every lookup by controller or id
 * returns that same active user, which starts as a fresh PlatformUser.
 */
using InControl;

class PlatformUserManager
{
    private static PlatformUser _activeUser = new PlatformUser();
    private static InputDevice _activeController = null;

    public static void SetUserAndInputDevice(PlatformUser user, InputDevice inputDevice)
    {
        _activeUser = user;
        _activeController = inputDevice;
    }

    public static PlatformUser GetActiveUser()
    {
        return _activeUser;
    }

    public static PlatformUser FindUserByController(InputDevice inputDevice)
    {
        return _activeUser;
	}

    public static PlatformUser FindUserById(int id)
    {
		return _activeUser;
	}
    public static InputDevice GetActiveInputDevice()
    {
        // Reads InControl's current active device, not the controller stored by
        // SetUserAndInputDevice.
        return InputManager.ActiveDevice;
    }
}
