/*
 * Sets a UI Text's font to LocalizationManager.CurrentFont on Refresh, or to the built-in Arial
 * font when no current font is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontLabel : MonoBehaviour
{
    [SerializeField]
    protected Text display;

    public FontLabel() { }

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
        display = GetComponent<Text>();
    }
}
