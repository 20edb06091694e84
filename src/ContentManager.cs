using System.IO;
using UnityEngine;

// Data tables by content name: the bundled plain table in Resources/TSV, or the remote copy that
// LoaderManager.EncodeTextAssetsLocal(name, text) keeps encrypted under persistentDataPath.
public static class ContentManager
{
    public static string LoadContent(string contentName)
    {
        return Resources.Load<TextAsset>("TSV/" + contentName).text;
    }

    // null when no remote copy is kept.
    public static string LoadContentRemote(string contentName)
    {
        string path = Application.persistentDataPath + "/Resources/Data/Secure/" + contentName + ".txt";
        if (!File.Exists(path))
        {
            return null;
        }
        return new SimpleAes().Decrypt(File.ReadAllText(path));
    }
}
