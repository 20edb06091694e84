/*
 * Sets a TextMesh's font to LocalizationManager.CurrentFont on Refresh, or to the built-in Arial
 * font when no current font is set.
 */
using UnityEngine;

public class FontLabelMesh : MonoBehaviour
{
    [SerializeField]
    protected TextMesh display;

    public FontLabelMesh() { }

    public virtual void Refresh()
    {
        RefreshFont();
    }

    void RefreshFont()
    {
        // The font is only assigned when it differs, so a font that already matches is left alone.
        if (LocalizationManager.CurrentFont != display.font)
        {
            if (LocalizationManager.CurrentFont)
                display.font = LocalizationManager.CurrentFont;
            else
                display.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        }
    }

    void Reset()
    {
        display = GetComponent<TextMesh>();
    }
}
