// Stand-ins for namespaces that src/ imports but takes no type from (SimpleJSON,
// CodeStage Anti-Cheat, DarkTonic MasterAudio, Capstones, Prime31 REST kit).
// A namespace with no type is invisible to another assembly, so each holds one internal marker.
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceMarker { } }
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
namespace Capstones.UnityExtension { internal static class NamespaceMarker { } }
namespace P31.Net { internal static class NamespaceMarker { } }
namespace P31RestKit { internal static class NamespaceMarker { } }
namespace p31.winter { internal static class NamespaceMarker { } }
