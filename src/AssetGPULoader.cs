using UnityEngine;

// Warms a pooled object up for the GPU before it is first shown.
public class AssetGPULoader
{
    private static AssetGPULoader instance;

    public static AssetGPULoader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetGPULoader();
            }
            return instance;
        }
    }

    // The host draws nothing, so there is nothing to upload.
    public void PreLoadObject(GameObject gameObject)
    {
    }
}
