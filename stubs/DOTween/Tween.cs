// Stand-in for the DOTween plug-in (DG.Tweening): delegates, enums, the Tween/Tweener base classes and their setting extensions.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>
    /// A tween's timeline runs from 0 to Duration(). The updater (top-level tweens) or the parent
    /// Sequence (nested tweens) moves its playhead with MoveTo, which renders values and fires callbacks.
    /// </summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal bool m_AutoKill = true;
        internal bool m_IsIndependentUpdate;
        internal bool m_IsPlaying = true;
        internal bool m_IsKilled;
        internal bool m_IsStarted;
        internal bool m_IsComplete;
        internal float m_Position;
        internal Sequence m_Parent;
        internal float m_StartTime;
        internal TweenCallback m_OnComplete, m_OnStepComplete, m_OnUpdate;

        internal Tween()
        {
            DOTween.Register(this);
        }

        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops || m_Duration <= 0f)
                return m_Duration;
            return m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;
        }

        /// <summary>
        /// Puts back the start values captured when the tween first started (a sequence's children in
        /// reverse order), rewinds and plays. Start values are not read again.
        /// </summary>
        public void Restart(bool includeDelay = true)
        {
            if (m_IsKilled || m_Parent != null)
                return;
            Rewind();
            m_IsPlaying = true;
        }

        public void Kill(bool complete = false)
        {
            if (m_IsKilled)
                return;
            if (complete && m_Loops >= 0)
                MoveTo(Duration());
            m_IsKilled = true;
            m_IsPlaying = false;
            DOTween.Unregister(this);
        }

        /// <summary>Reads the start values; called when the playhead first reaches the tween.</summary>
        internal abstract void Startup();

        /// <summary>Applies the state at a time inside one loop (0..m_Duration).</summary>
        internal abstract void Render(float from, float to, bool forward);

        /// <summary>Puts the captured start values back, if the tween has started.</summary>
        internal abstract void RewindValues();

        /// <summary>Called when a Restart-type loop wraps around (forward: from its end to its start).</summary>
        internal virtual void OnLoopRestart(bool forward)
        {
        }

        internal void Rewind()
        {
            RewindValues();
            m_Position = 0f;
            m_IsComplete = false;
        }

        internal void MoveTo(float to)
        {
            if (m_IsKilled)
                return;
            bool first = !m_IsStarted;
            if (first)
            {
                m_IsStarted = true;
                Startup();
            }
            float full = Duration();
            float from = m_Position;
            float d = m_Duration;
            to = Math.Max(0f, Math.Min(to, full));
            if (!first && to == from && (m_IsComplete || full > 0f))
                return;
            int steps = 0;
            bool reachesEnd = d <= 0f;
            if (reachesEnd)
                Render(0f, 0f, true);
            else
            {
                bool forward = to >= from;
                int loop = LoopOf(from);
                int last = LoopOf(to);
                float cur = from - loop * d;
                reachesEnd = forward && m_Loops >= 0 && to >= full;
                while (loop != last && !m_IsKilled)
                {
                    RenderLoop(loop, cur, forward ? d : 0f);
                    steps += forward ? 1 : 0;
                    loop += forward ? 1 : -1;
                    cur = forward ? 0f : d;
                    if (m_LoopType == LoopType.Restart)
                        OnLoopRestart(forward);
                }
                RenderLoop(loop, cur, reachesEnd ? d : to - loop * d);
            }
            m_Position = to;
            m_IsComplete = reachesEnd;
            steps += reachesEnd ? 1 : 0;
            Fire(m_OnUpdate);
            for (int i = 0; i < steps && !m_IsKilled; i++)
                Fire(m_OnStepComplete);
            if (reachesEnd && !m_IsKilled)
            {
                m_IsPlaying = m_IsPlaying && m_Parent != null;
                Fire(m_OnComplete);
            }
        }

        private int LoopOf(float time)
        {
            int loop = Math.Max(0, (int)Math.Floor(time / m_Duration));
            return m_Loops >= 0 ? Math.Min(loop, m_Loops - 1) : loop;
        }

        private void RenderLoop(int loop, float from, float to)
        {
            if (m_IsKilled)
                return;
            if (m_LoopType == LoopType.Yoyo && (loop & 1) == 1)
                Render(m_Duration - from, m_Duration - to, to <= from);
            else
                Render(from, to, to >= from);
        }

        /// <summary>A callback that throws is logged and kills its own tween.</summary>
        private void Fire(TweenCallback callback)
        {
            if (callback == null || m_IsKilled)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Kill();
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool m_IsRelative;
        internal bool m_IsFrom;

        internal abstract void ApplyFrom();
    }

    /// <summary>Tweens one value of type T through a getter and a setter, with linear easing.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> m_Getter;
        private readonly DOSetter<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly Func<T, T, T> m_Add;
        private readonly T m_GivenValue;
        private T m_StartValue;
        private T m_EndValue;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_GivenValue = endValue;
            m_Duration = duration;
            m_Lerp = lerp;
            m_Add = add;
        }

        internal override void Startup()
        {
            if (m_IsFrom)
                return;
            m_StartValue = m_Getter();
            m_EndValue = m_IsRelative ? m_Add(m_StartValue, m_GivenValue) : m_GivenValue;
        }

        internal override void ApplyFrom()
        {
            if (m_IsStarted || m_IsFrom)
                return;
            m_IsFrom = true;
            m_EndValue = m_Getter();
            m_StartValue = m_IsRelative ? m_Add(m_EndValue, m_GivenValue) : m_GivenValue;
            m_Setter(m_StartValue);
        }

        internal override void Render(float from, float to, bool forward)
        {
            m_Setter(m_Lerp(m_StartValue, m_EndValue, m_Duration > 0f ? to / m_Duration : 1f));
        }

        internal override void RewindValues()
        {
            if (m_IsStarted)
                m_Setter(m_StartValue);
        }
    }

    public class TweenParams
    {
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal bool m_IsIndependentUpdate;

        public TweenParams SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops < 0 ? -1 : Math.Max(1, loops);
            m_LoopType = loopType;
            return this;
        }

        public TweenParams SetUpdate(bool isIndependentUpdate)
        {
            m_IsIndependentUpdate = isIndependentUpdate;
            return this;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        /// <summary>-1 loops for ever. Set a nested tween's loops before adding it to a sequence.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.m_LoopType = loopType;
            return t;
        }

        /// <summary>The end value becomes start + given value, computed when the tween starts.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (t is Tweener tweener)
                tweener.m_IsRelative = true;
            return t;
        }

        /// <summary>At once: end = current value, and the target is set to the given value (the start).</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.ApplyFrom();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnStepComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnUpdate = action;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.m_IsIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.m_AutoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>No-op if already playing, killed or complete.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            t.m_IsPlaying = t.m_IsPlaying || (!t.m_IsKilled && !t.m_IsComplete);
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.m_IsPlaying = false;
            return t;
        }
    }
}
