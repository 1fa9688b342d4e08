// Stand-in for 2D Toolkit's tk2dTextMesh: text, colour and scale are plain values; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
}
