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
            return ShortcutExtensions.ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Outline target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeTo(target, () => target.effectColor, c => target.effectColor = c, endValue, duration);
        }
    }
}
