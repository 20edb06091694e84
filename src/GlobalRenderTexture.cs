/*
 * Creates the render textures that cameras draw into and UI RawImages display, and frees them when
 * they are no longer needed. Awake stores a static instance, so other code can call PrepareRT or
 * ReleaseRT with an index into renderTextures. Each of these checks the entry's initialized flag,
 * so repeated calls do nothing. Initialize builds a square texture, then points the camera and
 * every listed image at it. Release detaches the camera and frees the texture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalRenderTexture : MonoBehaviour
{
    public static GlobalRenderTexture instance = null;

    public RenderTextureData[] renderTextures;

    void Awake()
    {
        instance = this;
    }

    internal void PrepareRT(int index)
    {
        RenderTextureData data = renderTextures[index];
        if(!data.initialized)
            data.Initialize();
    }

    internal void ReleaseRT(int index)
    {
        RenderTextureData data = renderTextures[index];
        if(data.initialized)
            data.Release();
    }
}

[System.Serializable]
public class RenderTextureData
{
    [RenderTextureTooltip]
    public RenderTexture rt;

    public Camera camera;

    public List<RawImage> images;

    public bool initialized = false;

    public int maxSize;

    private void CreateRenderTexture()
    {
        // The side is maxSize when the screen is at least that tall and half of it otherwise. With
        // maxSize 1024, a 1080-pixel screen gives 1024 and a 720-pixel screen gives 512.
        int size = Screen.height; 

        if(size >= maxSize)
        { 
            size = maxSize; 
        }
        else
        {
            size = maxSize/2;
        }

        rt = new RenderTexture(size, size, 16, RenderTextureFormat.ARGB32);
        rt.generateMips = false;
        rt.filterMode = FilterMode.Bilinear;
        rt.Create();
    }

    internal void Initialize()
    {
        CreateRenderTexture();
        BindRenderTexture();
        initialized = true;
    }

    private void BindRenderTexture()
    {
        camera.targetTexture = rt;
        for(int i = 0, cnt = images.Count; i<cnt; i++)
        {
            images[i].texture = rt;
        }
    }

    private void ReleaseRT()
    {
        rt.DiscardContents();
        rt.Release();
        rt = null;
    }

    internal void Release()
    {
        // The camera target is cleared before the texture is released, so the camera no longer
        // points at the texture being freed.
        camera.targetTexture = null;
        ReleaseRT();
        initialized = false;
    }
}
