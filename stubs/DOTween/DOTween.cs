// Stand-in for the DOTween plug-in (DG.Tweening): the DOTween/DOVirtual entry points and the persistent "[DOTween]" updater.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> m_Tweens = new List<Tween>();
        private static DOTweenComponent m_Updater;

        /// <summary>Only creates the updater; the settings are accepted and ignored.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureUpdater();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ToFloat(null, getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return ToVector3(null, getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the top-level tweens whose target is this object; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            if (target == null)
                return 0;
            int count = 0;
            foreach (Tween t in m_Tweens.ToArray())
            {
                if (!t.m_IsKilled && t.m_Parent == null && ReferenceEquals(t.m_Target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>True while a live, playing top-level tween has this target.</summary>
        public static bool IsTweening(object target)
        {
            if (target == null)
                return false;
            foreach (Tween t in m_Tweens)
            {
                if (!t.m_IsKilled && t.m_Parent == null && t.m_IsPlaying && ReferenceEquals(t.m_Target, target))
                    return true;
            }
            return false;
        }

        internal static Tweener ToFloat(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener ToVector3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        /// <summary>Euler angles, each axis turning the shortest way.</summary>
        internal static Tweener ToAngles(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, getter, setter, endValue, duration, LerpAngles, (a, b) => a + b);
        }

        internal static Tweener ToColor(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        private static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            if (t >= 1f)
                return b;
            return new Vector3(a.x + DeltaAngle(a.x, b.x) * t, a.y + DeltaAngle(a.y, b.y) * t, a.z + DeltaAngle(a.z, b.z) * t);
        }

        private static float DeltaAngle(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f)
                delta -= 360f;
            else if (delta < -180f)
                delta += 360f;
            return delta;
        }

        internal static bool IsDestroyed(object target)
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        internal static void Register(Tween t)
        {
            EnsureUpdater();
            m_Tweens.Add(t);
        }

        internal static void Unregister(Tween t)
        {
            m_Tweens.Remove(t);
        }

        private static void EnsureUpdater()
        {
            if (m_Updater != null)
                return;
            GameObject go = new GameObject("[DOTween]");
            m_Updater = go.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        /// <summary>
        /// Advances every playing top-level tween. Tweens created during this pass (e.g. in a
        /// callback) wait for the next one.
        /// </summary>
        private static void Tick()
        {
            if (m_Tweens.Count == 0)
                return;
            foreach (Tween t in m_Tweens.ToArray())
            {
                if (t.m_IsKilled || t.m_Parent != null || !t.m_IsPlaying)
                    continue;
                if (IsDestroyed(t.m_Target))
                {
                    t.m_IsKilled = true;
                    continue;
                }
                float dt = t.m_IsIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                try
                {
                    t.MoveTo(t.m_Position + dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.m_IsKilled = true;
                }
                if (t.m_IsComplete && t.m_AutoKill)
                    t.m_IsKilled = true;
            }
            m_Tweens.RemoveAll(t => t.m_IsKilled || t.m_Parent != null);
        }

        private sealed class DOTweenComponent : MonoBehaviour
        {
            private void Update()
            {
                Tick();
            }

            // The tweens go with the updater that advances them.
            private void OnDestroy()
            {
                m_Tweens.Clear();
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>An empty sequence of length delay whose OnComplete is the callback.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            sequence.m_IsIndependentUpdate = ignoreTimeScale;
            sequence.m_OnComplete = callback;
            return sequence;
        }
    }
}
