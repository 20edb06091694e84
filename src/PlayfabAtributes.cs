using System;

// PlayfabManager's settings: UpdateTSV_ByPlayfab lets LoaderManager.Content download the data tables.
[Serializable]
public struct PlayfabAtributes
{
    public bool UpdateTSV_ByPlayfab;
}
