// Stand-in for DOTween's delegates: TweenCallback, and the getter/setter pair of DOTween.To.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
