using UnityEngine;

// A label showing the current language's text for localizationId, formatted with localizationParams.
public class LocalizedLabel : FontLabel
{
    public string localizationId;
    public string[] localizationParams;

    public string text
    {
        get { return display.text; }
        set { display.text = value; }
    }

    public override void Refresh()
    {
        base.Refresh();
        display.text = LocalizationManager.GetText(localizationId, localizationParams);
    }

    public void Refresh(string id)
    {
        localizationId = id;
        Refresh();
    }
}
