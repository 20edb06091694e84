/*
 * Pushes graphics settings into global shader state, in edit mode as well as play mode. The
 * selected GraphicSettings entry sets Shader.globalMaximumLOD from its quality value. Its fog
 * values, colours and textures are set under global names taken from its string fields, and the
 * atlas fields form one more global vector. Refresh runs on Start and on inspector edits.
 * ChangeQuality cycles to the next entry through the static instance set in Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShaderGlobalVariableSetter : MonoBehaviour {
    
    private const int defaultQuality = 500;

    public static ShaderGlobalVariableSetter instance;
    [Range(1, 100)]
    public int _TileCount;
    public int _TileSize;
    public int _TilemapDimension;
    public int _LightMapExposure;

    [System.Serializable]
    public class GraphicSettings {
        public Quality quality;
        [Range (0, 0.5f )]
        public float fogValue ;     
        [Range (0, 1 )]
        public float fogClamp   ;
        [Range (0, 0.01f )]
        public float fogHeight  ; 
        [Range (0, 500 )]
        public float fogStop    ;   
        /// <summary>
        /// Global shader property name under which color1 is set.
        /// </summary>
        public string fogColorBottom   ;
        public Color color1;
        /// <summary>
        /// Global shader property name under which color2 is set.
        /// </summary>
        public string fogColorTop      ;
        public Color color2;
        /// <summary>
        /// Global shader property names under which the cubemap and texture are set.
        /// </summary>
        public string CubemapRef      ;
        public Cubemap Cubemap;
        public string TextureRef      ;
        public Texture Texture;
    }
    public GraphicSettings[] availableQualities;

    GraphicSettings currentQuality;
    [Range(0,2)]
    public int selectedQualityNo;



    void Awake()
    {
        instance = this; 
    }
    // Use this for initialization
    void Start()
    {
        Refresh();


        SetShaderQuality();
    }

    private void SetShaderQuality()
    {
        // An out-of-range index keeps the previously chosen entry. With no entry chosen yet, the
        // LOD falls back to defaultQuality, 500.
        if (availableQualities != null &&
            selectedQualityNo >= 0 &&
            selectedQualityNo < availableQualities.Length)
        {

            currentQuality = availableQualities[selectedQualityNo];

        }

        if (currentQuality != null)
        {
            // The Quality value's number is used directly as the maximum shader LOD.
            Shader.globalMaximumLOD = (int)currentQuality.quality;
        }
        else
        {
            Shader.globalMaximumLOD = defaultQuality;
        }

    }

    void Refresh()
    {
        SetShaderQuality();
        if (availableQualities == null)
            return;
        if (selectedQualityNo >= availableQualities.Length)
            return;
        GraphicSettings settingsToSet = availableQualities[selectedQualityNo];

        if (settingsToSet == null)
            return;

        // Packed as x=fogValue, y=fogClamp, z=fogHeight and w=fogStop.
        Shader.SetGlobalVector("_FogVector", new Vector4(settingsToSet.fogValue, settingsToSet.fogClamp, settingsToSet.fogHeight, settingsToSet.fogStop));
        Shader.SetGlobalVector("_AtlasVector", new Vector4(_TileCount, _TileSize, _TilemapDimension, _LightMapExposure));
        Shader.SetGlobalColor(settingsToSet.fogColorBottom, settingsToSet.color1);
        Shader.SetGlobalColor(settingsToSet.fogColorTop, settingsToSet.color2);
        Shader.SetGlobalTexture(settingsToSet.CubemapRef, settingsToSet.Cubemap);
        Shader.SetGlobalTexture(settingsToSet.TextureRef, settingsToSet.Texture);

    }


    void OnValidate()
    {
        Refresh();
    }

    internal static void ChangeQuality()
    {
        // Wraps around. Example: with 3 entries, index 2 advances to 0.
        instance.selectedQualityNo = (instance.selectedQualityNo + 1) % instance.availableQualities.Length;

        instance.Refresh();
    }
}
