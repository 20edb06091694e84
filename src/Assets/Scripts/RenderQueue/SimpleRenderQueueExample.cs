/*
 * On Start, sets the render queue of this object's MeshRenderer material instance to 0.
 */
using UnityEngine;

namespace Assets.Scripts.RenderQueue
{
    public class SimpleRenderQueueExample : MonoBehaviour
    {
        public SimpleRenderQueueExample()
        {
        }

        private void Start()
        {
            Material material = gameObject.GetComponent<MeshRenderer>().material;
            material.renderQueue = 0;
        }
    }
}
