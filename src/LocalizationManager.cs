using System.Collections.Generic;
using UnityEngine;

// Texts of the system language's asset in Resources/Languages.
public static class LocalizationManager
{
    private static Dictionary<string, string> texts;
    private static Font currentFont;

    public static Font CurrentFont
    {
        get
        {
            Load();
            return currentFont;
        }
    }

    // An unknown id gives the id itself. Without args the text comes unformatted, so a "{0}" in it
    // stays for the caller to fill.
    public static string GetText(string id, params object[] args)
    {
        Load();
        string text;
        if (id == null || !texts.TryGetValue(id, out text))
        {
            return id;
        }
        if (args == null || args.Length == 0)
        {
            return text;
        }
        return string.Format(text, args);
    }

    private static void Load()
    {
        if (texts != null)
        {
            return;
        }
        LanguageResource language = Resources.Load<LanguageResource>("Languages/" + Application.systemLanguage);
        texts = new Dictionary<string, string>();
        foreach (LocalizedText item in language.localizedStrings)
        {
            texts[item.id] = item.text;
        }
        if (!string.IsNullOrEmpty(language.fontName))
        {
            currentFont = Resources.Load<Font>(language.fontName);
        }
    }
}
