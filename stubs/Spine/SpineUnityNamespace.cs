// Stand-in for the Spine.Unity namespace, which three files of src/ import though the game's
// spine-unity types are global. A namespace with no type is invisible to another assembly.
namespace Spine.Unity { internal static class NamespaceMarker { } }
