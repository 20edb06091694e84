/*
 * Base class for menu panels that are shown and hidden through CanvasGroup alpha instead of
 * deactivation. The optional raycaster and scroll rect are toggled along with the alpha, and
 * subclasses can override both methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuObject : MonoBehaviour
{

    public CanvasGroup groupObject;
    public GraphicRaycaster raycaster;
    public ScrollRect scrollRect;    

    public virtual void Show()
    {
        groupObject.alpha = 1f;
        if(raycaster != null)
        raycaster.enabled = true;
        if (scrollRect != null)
            scrollRect.enabled = true;
    }

    public virtual void Close()
    {
        // Alpha alone does not block input, so the raycaster is disabled to stop clicks on the
        // hidden panel.
        groupObject.alpha = 0f;
        if(raycaster != null)
            raycaster.enabled = false;
        if (scrollRect != null)
            scrollRect.enabled = false;
    }

}
