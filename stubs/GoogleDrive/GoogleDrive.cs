// Stands in for the Google Drive service the data tables are downloaded from: no drive is
// reachable here, so each download fails on the next frame.
using System;
using UnityEngine;

public static class GoogleDrive
{
    public static void Download(string fileName, Action<string> onSuccess, Action<string> onError)
    {
        Host.Later(() => onError("Google Drive is not reachable: " + fileName));
    }
}
