/*
 * Vertex effect that tints UI text with a vertical gradient, giving the first two vertices of each
 * quad topColor and the last two bottomColor.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Font_Gradient : BaseVertexEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyVertices(System.Collections.Generic.List<UIVertex> vertexList) {
        if (!IsActive()){
            return;
        }

        int count = vertexList.Count;
        if (count > 0) {
            // Scans every vertex for the highest and lowest y, starting from the first vertex.
            float bottomY, topY, y;
            bottomY = vertexList[0].position.y;
            topY = vertexList[0].position.y;
            for (int i = 1; i < count; i ++) {
                y = vertexList[i].position.y;
                if (y > topY) {
                    topY = y;
                }
                else if (y < bottomY) {
                    bottomY = y;
                }
            }

            // Expects vertices in groups of four; a count not divisible by four makes an index
            // past the end throw.
            for (int i=0; i<vertexList.Count; i+=4) {

                ChangeColor(ref vertexList, i, topColor);
                ChangeColor(ref vertexList, i + 1, topColor);
                ChangeColor(ref vertexList, i + 2, bottomColor);
                ChangeColor(ref vertexList, i + 3, bottomColor);
            }
        }
    }

    void ChangeColor(ref System.Collections.Generic.List<UIVertex> verList, int index, Color color)
    {
        // UIVertex is a struct, so it is copied out, recolored and written back; assigning the
        // color on the list element directly would not compile.
        UIVertex vertex = verList[index];
        vertex.color = color;
        verList[index] = vertex;
    }
}
