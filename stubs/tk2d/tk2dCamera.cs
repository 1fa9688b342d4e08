// Stand-in for 2D Toolkit's tk2dCamera: keeps its native resolution; nothing is drawn.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public int nativeResolutionWidth = 960;
    public int nativeResolutionHeight = 640;
}
