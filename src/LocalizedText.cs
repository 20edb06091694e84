using System;

// One string of a LanguageResource.
[Serializable]
public class LocalizedText
{
    public string id;
    public string text;
}
