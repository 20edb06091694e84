// Stand-in for Unity's physics (colliders, rigidbodies), plain holders; nothing is simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component { }
}
