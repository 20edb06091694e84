/*
 * Marker attribute with no members; as a PropertyAttribute it tags serialized fields.
 */
using UnityEngine;

public class RenderTextureTooltip:PropertyAttribute {
}
