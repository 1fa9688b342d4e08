// Stand-in for DOTween's enums (DG.Tweening.Ease, LoopType, RotateMode) and for the DOTween
// namespaces that src/ imports without taking a type from them.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        InOutCubic,
        InOutQuart,
        InOutSine,
        InCirc,
        InBack,
        OutBack,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }
}

// A namespace with no type is invisible to another assembly, so each holds one internal marker.
namespace DG.Tweening.Core.Enums { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Options { internal static class NamespaceMarker { } }
