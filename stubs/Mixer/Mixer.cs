// Stand-in for the Microsoft Mixer interactivity SDK: the two enums the project's event-argument classes carry.
namespace Microsoft.Mixer
{
    public enum InteractiveEventType { InteractivityStateChanged, ParticipantStateChanged, Button, Joystick, Error }

    public enum InteractivityState { NotInitialized, Initializing, ShortCodeRequired, InteractivityPending, InteractivityEnabled, InteractivityDisabled }
}
