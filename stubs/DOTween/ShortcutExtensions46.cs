// Stand-in for DOTween's Unity UI shortcuts (DG.Tweening.ShortcutExtensions46): colour and alpha
// tweens of Image, Text and Outline.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return f => target.color = ShortcutExtensions.Lerp(from, endValue, f);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return f => target.color = ShortcutExtensions.WithAlpha(target.color, from + (endValue - from) * f);
            });
        }

        public static Tweener DOFade(this Outline target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.effectColor.a;
                return f => target.effectColor = ShortcutExtensions.WithAlpha(target.effectColor, from + (endValue - from) * f);
            });
        }
    }
}
