// Stand-in for Unity's physics (colliders, rigidbodies, layers), plain holders; nothing is simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component { }

    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
    }
}
