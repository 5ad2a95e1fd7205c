// Stand-in for the DOTween plug-in (DG.Tweening): Sequence, a tween that plays other tweens on its own timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Children are kept sorted by start time. A child is no longer updated on its own; it starts
    /// (reads its start values) when the sequence's playhead first reaches it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_Children = new List<Tween>();
        private float m_LastStart;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            float at = m_Duration;
            if (Add(at, t))
                m_LastStart = at;
            return this;
        }

        /// <summary>Starts together with the previously appended or joined tween.</summary>
        public Sequence Join(Tween t)
        {
            Add(m_LastStart, t);
            return this;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            Add(atPosition, t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration += interval;
            return this;
        }

        /// <summary>Shifts everything already in the sequence later by the interval.</summary>
        public Sequence PrependInterval(float interval)
        {
            foreach (Tween child in m_Children)
                child.m_StartTime += interval;
            m_LastStart += interval;
            m_Duration += interval;
            return this;
        }

        private bool Add(float at, Tween t)
        {
            if (t == null || t == this || t.m_Parent != null || t.m_IsKilled)
                return false;
            DOTween.Unregister(t);
            t.m_Parent = this;
            t.m_StartTime = at;
            int index = m_Children.Count;
            while (index > 0 && m_Children[index - 1].m_StartTime > at)
                index--;
            m_Children.Insert(index, t);
            m_Duration = Math.Max(m_Duration, at + t.Duration());
            return true;
        }

        internal override void Startup()
        {
        }

        /// <summary>Forward: children in start order, from the first reached. Backward: reverse order.</summary>
        internal override void Render(float from, float to, bool forward)
        {
            int count = m_Children.Count;
            for (int n = 0; n < count && !m_IsKilled; n++)
            {
                Tween child = m_Children[forward ? n : count - 1 - n];
                bool reached = forward ? to >= child.m_StartTime : child.m_IsStarted;
                if (reached && IsUsable(child))
                    child.MoveTo(to - child.m_StartTime);
            }
        }

        /// <summary>Safe mode: a child whose target was destroyed is killed silently.</summary>
        private static bool IsUsable(Tween child)
        {
            if (!child.m_IsKilled && DOTween.IsDestroyed(child.m_Target))
                child.m_IsKilled = true;
            return !child.m_IsKilled;
        }

        internal override void RewindValues()
        {
            for (int i = m_Children.Count - 1; i >= 0; i--)
            {
                if (!m_Children[i].m_IsKilled)
                    m_Children[i].Rewind();
            }
        }

        internal override void OnLoopRestart(bool forward)
        {
            if (forward)
                RewindValues();
            else
                Render(0f, m_Duration, true);
        }
    }
}
