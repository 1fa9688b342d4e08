// Stand-in for DOTween's tweens (DG.Tweening.Tween, Tweener, Sequence): a tween changes its target over
// the frames that DOTweenComponent drives, by duration, delay, ease and loops (-1 loops until killed),
// then fires OnComplete and is killed. A Sequence places tweens and callbacks on one timeline.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool active = true;
        internal bool isPlaying = true;
        internal Sequence owner;
        internal float elapsed;
        bool started;
        bool completed;
        int lastLoop = -1;

        protected Tween(object target, float duration, Ease ease)
        {
            this.target = target;
            this.duration = duration;
            this.ease = ease;
        }

        // Delay plus every loop; an endless tween counts one loop (as it does inside a sequence).
        internal float FullDuration
        {
            get { return delay + duration * (loops > 1 ? loops : 1); }
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(float easedFraction);

        internal virtual void OnLoopStart(int loop)
        {
        }

        // Shows the tween at time t since it was started (delay included).
        internal void Render(float t)
        {
            if (!active || t < delay)
                return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float inLoop = t - delay;
            int total = loops < 0 && owner == null ? -1 : Math.Max(loops, 1);
            int loop;
            float frac;
            bool done;
            if (duration <= 0f)
            {
                loop = total < 0 ? 0 : total - 1;
                frac = 1f;
                done = total >= 0;
            }
            else
            {
                int n = (int)Math.Floor(inLoop / duration);
                done = total >= 0 && n >= total;
                loop = done ? total - 1 : n;
                frac = done ? 1f : (inLoop - n * duration) / duration;
            }
            if (loop != lastLoop)
            {
                // Finishes the loop left behind first, so what waits on its end happens.
                if (lastLoop >= 0 && loop > lastLoop)
                    Apply(Easing.Evaluate(ease, loopType == LoopType.Yoyo && (lastLoop & 1) == 1 ? 0f : 1f));
                lastLoop = loop;
                OnLoopStart(loop);
            }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1)
                frac = 1f - frac;
            Apply(Easing.Evaluate(ease, frac));
            if (onUpdate != null)
                onUpdate();
            if (done && !completed)
            {
                completed = true;
                if (onComplete != null)
                    onComplete();
                if (owner == null)
                    active = false;
            }
        }

        internal void Rewind()
        {
            if (started)
                Apply(Easing.Evaluate(ease, 0f));
            completed = false;
            lastLoop = -1;
        }

        internal void Kill(bool complete)
        {
            if (!active)
                return;
            if (complete && loops >= 0)
                Render(FullDuration);
            active = false;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        Action<float> setter;

        // startup reads the start value when the tween starts and returns what shows a fraction.
        internal Tweener(object target, float duration, Func<Action<float>> startup)
            : base(target, duration, Ease.OutQuad)
        {
            this.startup = startup;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            setter = startup();
        }

        internal override void Apply(float easedFraction)
        {
            setter(easedFraction);
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            internal float start;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart;

        internal Sequence()
            : base(null, 0f, Ease.Linear)
        {
            TweenManager.Add(this);
        }

        internal void Add(float start, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.owner = this;
                tween.elapsed = 0f;
                duration = Math.Max(duration, start + tween.FullDuration);
            }
            else
            {
                duration = Math.Max(duration, start);
            }
            lastStart = start;
            items.Add(new Item { start = start, tween = tween, callback = callback });
        }

        internal float LastStart
        {
            get { return lastStart; }
        }

        internal override void Startup()
        {
            foreach (Item item in items)
                if (item.tween != null)
                    duration = Math.Max(duration, item.start + item.tween.FullDuration);
        }

        internal override void OnLoopStart(int loop)
        {
            if (loop == 0)
                return;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                if (items[i].tween != null && loopType == LoopType.Restart)
                    items[i].tween.Rewind();
            }
        }

        internal override void Apply(float easedFraction)
        {
            float time = easedFraction * duration;
            foreach (Item item in items.ToArray())
            {
                float local = time - item.start;
                if (local < 0f)
                    continue;
                if (item.tween != null)
                    item.tween.Render(local);
                else if (!item.fired)
                {
                    item.fired = true;
                    if (item.callback != null)
                        item.callback();
                }
            }
        }
    }

    internal static class Easing
    {
        const float C1 = 1.70158f;
        const float C3 = C1 + 1f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f + (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * (t - 1f) * (t - 1f) * (t - 1f) + C1 * (t - 1f) * (t - 1f);
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                // Any ease not listed here runs linear, unlike DOTween, which gives every Ease
                // value its own curve.
                default: return t;
            }
        }
    }
}
