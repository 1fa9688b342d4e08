// Stand-in for Thinksquirrel CoreGame's GameObject extension SafeDestroy, the one member that the
// files importing Thinksquirrel.CoreGame call (go.SafeDestroy()): destroys the object if it is alive.
using UnityEngine;

namespace Thinksquirrel.CoreGame
{
    public static class GameObjectExtensions
    {
        public static void SafeDestroy(this GameObject go)
        {
            if (go != null)
                Object.Destroy(go);
        }
    }
}
