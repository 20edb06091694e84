/*
 * Sizes and places a UI mask, and optionally a matching button, over another UI element. The mask
 * takes the element's rect size scaled by `widthChange` and `heightChange`, and its world position
 * shifted by `Xchange` and `Ychange` divided by 100. For example, `Xchange` 50 moves it 0.5 world
 * units to the right. `OnEnable` uses `Target` and does nothing when it is null.
 * `setFromTransform` applies the same fit to a given transform.
 */
using UnityEngine;

public class MaskPosition : MonoBehaviour
{
    public RectTransform Button;
    public RectTransform Mask;
    public GameObject Target;

    public float widthChange = 1;
    public float heightChange = 1;
    public float Ychange = 0;
    public float Xchange = 0;

    void OnEnable()
    {
        if (Target == null)
            return;


        RectTransform source = Target.transform.GetComponent<RectTransform>();

        Mask.sizeDelta = new Vector2(source.rect.width * widthChange, source.rect.height * heightChange);
        Mask.transform.position = (Target.transform.position + new Vector3(Xchange / 100, Ychange / 100, 0));


        if (Button != null)
        {
            // The button copies the mask's final size and position, so it covers exactly the
            // highlighted area.
            Button.sizeDelta = Mask.sizeDelta;
            Button.transform.position = Mask.transform.position;
        }

    }

    public void setFromTransform(Transform trans)
    {
        RectTransform source = trans.GetComponent<RectTransform>();

        Mask.sizeDelta = new Vector2(source.rect.width * widthChange, source.rect.height * heightChange);
        Mask.transform.position = (trans.position + new Vector3(Xchange / 100, Ychange / 100, 0));


        if (Button != null)
        {
            Button.sizeDelta = Mask.sizeDelta;
            Button.transform.position = Mask.transform.position;
        }
    }
}
