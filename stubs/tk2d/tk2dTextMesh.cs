// Stand-in for 2D Toolkit's tk2dTextMesh: text, colour and scale are plain values; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = new Color(1f, 1f, 1f, 1f);
    public Vector3 scale = new Vector3(1f, 1f, 1f);
}
