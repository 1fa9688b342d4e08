// Stand-in for DOTween's shortcuts on Unity objects (DG.Tweening.ShortcutExtensions): each makes a
// tween of a Transform's position, rotation or scale, or a SpriteRenderer's alpha, targeting it.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        internal static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        internal static Color WithAlpha(Color c, float alpha)
        {
            return new Color(c.r, c.g, c.b, alpha);
        }

        // A tween of the colour that get reads and set writes: to endValue, or (Fade) only its alpha.
        internal static Tweener ColorTo(object target, Func<Color> get, Action<Color> set, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = get();
                return f => set(Lerp(from, endValue, f));
            });
        }

        internal static Tweener FadeTo(object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get().a;
                return f => set(WithAlpha(get(), from + (endValue - from) * f));
            });
        }

        static Vector3 Offset(Vector3 v, Vector3 by, float scale)
        {
            return new Vector3(v.x + by.x * scale, v.y + by.y * scale, v.z + by.z * scale);
        }

        static float Rand()
        {
            lock (random)
                return (float)(random.NextDouble() * 2.0 - 1.0);
        }

        /// <summary>
        /// snapping is ignored by this and by every other move and jump shortcut in this stub,
        /// unlike DOTween, where true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return f => target.position = Lerp(from, endValue, f);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return f => { Vector3 p = target.position; target.position = new Vector3(from + (endValue - from) * f, p.y, p.z); };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return f => { Vector3 p = target.position; target.position = new Vector3(p.x, from + (endValue - from) * f, p.z); };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return f => target.localPosition = Lerp(from, endValue, f);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return f => { Vector3 p = target.localPosition; target.localPosition = new Vector3(from + (endValue - from) * f, p.y, p.z); };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return f => { Vector3 p = target.localPosition; target.localPosition = new Vector3(p.x, from + (endValue - from) * f, p.z); };
            });
        }

        // Moves to endValue in numJumps arcs of height jumpPower.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(numJumps, 1);
            Tweener jump = new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return f =>
                {
                    float p = f * jumps - (float)Math.Floor(f * jumps);
                    if (f >= 1f)
                        p = 0f;
                    target.localPosition = Offset(Lerp(from, endValue, f), new Vector3(0f, jumpPower, 0f), 4f * p * (1f - p));
                };
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(jump);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 to = new Vector3(Nearest(from.x, endValue.x), Nearest(from.y, endValue.y), Nearest(from.z, endValue.z));
                return f => target.localEulerAngles = Lerp(from, to, f);
            });
        }

        // The angle equal to 'to' (mod 360) that is closest to 'from', so the turn takes the short way.
        static float Nearest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return from + d;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Lerp(from, endValue, f);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // A punch swings away by punch and back, vibrato times, fading out to the start value.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            // elasticity is ignored here and in DOPunchScale, unlike DOTween, where it sets how
            // far the swing goes back past the start value; here each swing is a sine of vibrato
            // half-waves that shrinks linearly to zero.
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return f => target.localPosition = Offset(from, punch, Swing(f, vibrato));
            });
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Offset(from, punch, Swing(f, vibrato));
            });
        }

        static float Swing(float f, int vibrato)
        {
            return (1f - f) * (float)Math.Sin(f * Math.Max(vibrato, 1) * Math.PI);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        // A shake moves by random offsets within strength, fading out to the start value.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // vibrato, randomness and fadeOut are ignored here, unlike DOTween: a new random
            // offset is drawn on every frame, and it always fades out, even when fadeOut is false.
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return f => target.localPosition = Offset(from, new Vector3(strength.x * Rand(), strength.y * Rand(), strength.z * Rand()), f >= 1f ? 0f : 1f - f);
            }).SetEase(Ease.Linear);
        }

        /// <summary>
        /// As in DOShakePosition, vibrato, randomness and fadeOut are ignored: each frame draws new
        /// random angles within strength, and the shake always fades out.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                return f => target.localEulerAngles = Offset(from, new Vector3(strength * Rand(), strength * Rand(), strength * Rand()), f >= 1f ? 0f : 1f - f);
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FadeTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        // Kills the running tweens whose target is this component; complete first shows their end.
        public static int DOKill(this Component target, bool complete = false)
        {
            return Core.TweenManager.Kill(t => ReferenceEquals(t.target, target), complete);
        }
    }
}
