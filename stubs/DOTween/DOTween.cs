// Stand-in for DOTween's static entry (DG.Tweening.DOTween) and its hidden driver: the first tween made
// creates a DontDestroyOnLoad object whose Update advances every running tween by Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return f => setter(from + (endValue - from) * f);
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills the running tweens whose target or id is targetOrId; complete first shows their end.
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId), complete);
        }
    }
}

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static void Add(Tween tween)
        {
            if (ReferenceEquals(driver, null) || driver == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                driver = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
        }

        internal static int Kill(Predicate<Tween> match, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.owner == null && match(t))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.owner != null || !t.isPlaying)
                    continue;
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if (!ReferenceEquals(o, null) && o == null)
                {
                    t.active = false;
                    continue;
                }
                t.elapsed += deltaTime;
                try
                {
                    t.Render(t.elapsed);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogError(e.ToString());
                }
            }
            tweens.RemoveAll(t => !t.active || t.owner != null);
        }

        internal static void Clear(DOTweenComponent from)
        {
            if (!ReferenceEquals(from, driver))
                return;
            tweens.Clear();
            driver = null;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            TweenManager.Clear(this);
        }
    }
}
