// Stand-in for the InControl input library: the key and control names.
namespace InControl
{
    /// <summary>
    /// InControl also has combined modifier keys, such as Shift and Control, absent here.
    /// </summary>
    public enum Key
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Return, Escape, Space, Backspace, Tab, Delete, Insert, Home, End, PageUp, PageDown,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, LeftCommand, RightCommand, CapsLock,
        Backquote, Minus, Equals, LeftBracket, RightBracket, Backslash, Semicolon, Quote, Comma, Period, Slash,
        Pad0, Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9,
        PadDivide, PadMultiply, PadMinus, PadPlus, PadEnter, PadPeriod
    }

    /// <summary>
    /// InControl defines many more control types than these.
    /// </summary>
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Start, Select, System, Options, Pause, Menu, Share, Home, View, Command,
        LeftStickX, LeftStickY, RightStickX, RightStickY, DPadX, DPadY
    }
}
