// Stand-in for the InControl input library: touch controls (this host has no touch screen, so there are no touches).
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public class SingletonMonoBehavior<TComponent> : MonoBehaviour where TComponent : MonoBehaviour { }

    public class Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public class TouchManager : SingletonMonoBehavior<TouchManager>
    {
        public static bool ControlsEnabled { get; set; }
        public static ReadOnlyCollection<Touch> Touches { get; } = new ReadOnlyCollection<Touch>(new Touch[0]);
        public static int TouchCount { get { return Touches.Count; } }
    }
}
