/*
 * Debug helpers and shortcuts to the event dispatcher. The Log and Warning overloads forward to
 * Unity's Debug and are compiled in only when DEBUG is defined. The Assert overloads throw
 * UnityException on a false condition and exist only under ASSERT. The MonoBehaviour extensions
 * pass straight to the EventDispatcher singleton.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace Observer
{
    public class Common
    {
        /// <summary>
        /// Because of Conditional, both the calls and the evaluation of their arguments are dropped
        /// from builds without DEBUG, so arguments must carry no side effects the game depends on.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        [Conditional("DEBUG")]
        public static void Log(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        [Conditional("DEBUG")]
        public static void LogWarning(object message, Object context)
        {
            Debug.LogWarning(message, context);
        }

        [Conditional("DEBUG")]
        public static void LogWarning(Object context, string format, params object[] args)
        {
            Debug.LogWarning(string.Format(format, args), context);
        }


        /// <summary>
        /// Logs only when the condition is false, as an assert would: Warning(count &gt; 0, msg)
        /// logs when count is 0 or less.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Warning(bool condition, object message)
        {
            if (!condition)
                Debug.LogWarning(message);
        }

        [Conditional("DEBUG")]
        public static void Warning(bool condition, object message, Object context)
        {
            if (!condition)
                Debug.LogWarning(message, context);
        }

        [Conditional("DEBUG")]
        public static void Warning(bool condition, Object context, string format, params object[] args)
        {
            if (!condition)
                Debug.LogWarning(string.Format(format, args), context);
        }


        [Conditional("ASSERT")]
        public static void Assert(bool condition)
        {
            if (!condition)
                throw new UnityException();
        }

        [Conditional("ASSERT")]
        public static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new UnityException(message);
        }

        [Conditional("ASSERT")]
        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
                throw new UnityException(string.Format(format, args));
        }
    }

    /// <summary>
    /// The listener or sender parameter only enables the extension syntax; the dispatcher receives
    /// just the event id and the callback or parameter.
    /// </summary>
    public static class EventDispatcherExtension
    {
        public static void RegisterListener(this MonoBehaviour listener, EventID eventID, System.Action<object> callback)
        {
            EventDispatcher.Instance.RegisterListener(eventID, callback);
        }

        public static void RemoveListener(this MonoBehaviour listener, EventID eventID, System.Action<object> callback)
        {
            EventDispatcher.Instance.RemoveListener(eventID, callback);
        }    

        public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param)
        {
            EventDispatcher.Instance.PostEvent(eventID, param);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID)
        {
            EventDispatcher.Instance.PostEvent(eventID, null);
        }
    }
}
