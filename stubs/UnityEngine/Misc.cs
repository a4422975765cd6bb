// Stand-in for the Unity engine: Time, Debug, yield instructions, enums, attributes and small base types.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double time_, unscaledTime_, fixedTime_;
        internal static float deltaTime_, unscaledDeltaTime_, smoothDeltaTime_;
        internal static bool inFixed;
        static float timeScale_ = 1f, fixedDeltaTime_ = 0.02f;
        public static float time { get { return (float)(inFixed ? fixedTime_ : time_); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime_ : deltaTime_; } }
        public static float unscaledTime { get { return (float)unscaledTime_; } }
        public static float unscaledDeltaTime { get { return unscaledDeltaTime_; } }
        /// <summary>
        /// This returns the same value as unscaledTime here, so it stays fixed within a frame,
        /// whereas Unity's realtimeSinceStartup keeps advancing during a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledTime_; } }
        public static float fixedTime { get { return (float)fixedTime_; } }
        public static float smoothDeltaTime { get { return smoothDeltaTime_; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get { return timeScale_; } set { timeScale_ = value < 0f ? 0f : value; } }
        public static float fixedDeltaTime { get { return fixedDeltaTime_; } set { fixedDeltaTime_ = value > 0.0001f ? value : 0.0001f; } }

        internal static void Reset()
        {
            time_ = unscaledTime_ = fixedTime_ = 0; deltaTime_ = unscaledDeltaTime_ = smoothDeltaTime_ = 0f;
            frameCount = 0; timeScale_ = 1f; fixedDeltaTime_ = 0.02f; inFixed = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        /// <summary>
        /// Reflection wrappers are unwrapped and only the first stack line is written, whereas
        /// Unity logs the exception it is given with its full trace.
        /// </summary>
        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
            string at = exception.StackTrace == null ? "" : "\n  " + exception.StackTrace.Split('\n')[0].Trim();
            Log(exception.GetType().Name + ": " + exception.Message + at);
        }
        /// <summary>
        /// Both do nothing here, whereas in the Unity editor they draw in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal object waitFor;
        internal int waitFrame;
        internal float waitUntil;
        internal Coroutine waiter;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    /// <summary>
    /// Unity also names the individual flags, but only these two values exist in this stub.
    /// </summary>
    [Flags]
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class ScriptableObject : Object { }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    /// <summary>
    /// Only the one-type constructor exists here, whereas Unity's RequireComponent also takes two
    /// or three types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; private set; }
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
