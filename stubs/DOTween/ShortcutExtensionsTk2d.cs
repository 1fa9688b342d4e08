// Stand-in for DOTween's 2D Toolkit shortcuts: colour, alpha and scale tweens of tk2d sprites and text meshes.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTk2d
    {
        public static Tweener DOColor(this tk2dBaseSprite target, Color endValue, float duration)
        {
            return ShortcutExtensions.ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this tk2dBaseSprite target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOScale(this tk2dBaseSprite target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.scale;
                return f => target.scale = ShortcutExtensions.Lerp(from, endValue, f);
            });
        }

        public static Tweener DOColor(this tk2dTextMesh target, Color endValue, float duration)
        {
            return ShortcutExtensions.ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}
