using System;

/// <summary>
/// PlayfabManager's settings; UpdateTSV_ByPlayfab lets LoaderManager.Content download the data tables.
/// </summary>
[Serializable]
public struct PlayfabAtributes
{
    public bool UpdateTSV_ByPlayfab;
}
