// Stand-in for the InControl input library: controls and player actions, answering from the per-frame input state.
using System.Collections.Generic;

namespace InControl
{
    public abstract class OneAxisInputControl
    {
        internal abstract float Read(bool lastFrame);

        public float Value { get { return Read(false); } }
        public bool IsPressed { get { return Read(false) != 0f; } }
        public bool WasPressed { get { return IsPressed && Read(true) == 0f; } }
        public bool WasReleased { get { return !IsPressed && Read(true) != 0f; } }

        public static implicit operator float(OneAxisInputControl control) { return control.Value; }
    }

    public class InputControl : OneAxisInputControl
    {
        internal bool now, last;

        internal override float Read(bool lastFrame) { return (lastFrame ? last : now) ? 1f : 0f; }
    }

    public class PlayerAction : OneAxisInputControl
    {
        readonly PlayerActionSet owner;
        readonly List<Key[]> keyBindings = new List<Key[]>();
        readonly List<InputControlType> controlBindings = new List<InputControlType>();

        internal PlayerAction(PlayerActionSet owner) { this.owner = owner; }

        public void AddDefaultBinding(params Key[] keys) { keyBindings.Add(keys); }

        public void AddDefaultBinding(InputControlType control) { controlBindings.Add(control); }

        /// <summary>
        /// Every binding here reads as 0 or 1, so actions are digital, while InControl reports
        /// analog values such as a partly tilted stick.
        /// </summary>
        internal override float Read(bool lastFrame)
        {
            if (owner.destroyed) return 0f;
            foreach (Key[] chord in keyBindings)
            {
                bool all = chord.Length > 0;
                foreach (Key key in chord) all &= InputManager.KeyHeld(key, lastFrame);
                if (all) return 1f;
            }
            InputDevice device = owner.Device ?? InputManager.ActiveDevice;
            foreach (InputControlType type in controlBindings)
                if (device.GetControl(type).Read(lastFrame) != 0f) return 1f;
            return 0f;
        }
    }

    public class PlayerOneAxisAction : OneAxisInputControl
    {
        readonly PlayerAction negative, positive;

        internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive) { this.negative = negative; this.positive = positive; }

        internal override float Read(bool lastFrame) { return positive.Read(lastFrame) - negative.Read(lastFrame); }
    }

    public abstract class PlayerActionSet
    {
        public InputDevice Device { get; set; }
        internal bool destroyed;

        // A destroyed set's actions no longer read any input.
        public void Destroy() { destroyed = true; }

        /// <summary>
        /// The name is ignored in this stub; InControl keeps it as the action's Name.
        /// </summary>
        protected PlayerAction CreatePlayerAction(string name) { return new PlayerAction(this); }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            return new PlayerOneAxisAction(negativeAction, positiveAction);
        }
    }
}
