/*
 * A UI Graphic that emits an empty mesh, so it draws no geometry.
 */
using UnityEngine.UI;

public class EmptyGraphic : Graphic {
    protected override void OnPopulateMesh(VertexHelper vh) {
        vh.Clear();
    }
}
