/*
 * Keeps an offset between local UTC and the Date header of a web server's response, so GetUtc
 * returns DateTime.UtcNow shifted by that offset. The offset stays zero until the GetTimeOffset
 * coroutine completes a request that carries that header.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;

public class DateTimeHelper
{
    const string SERVER_URI = "https://encrypted.google.com";

    class SyncKeeper : MonoBehaviour
    { }

    private static SyncKeeper _syncKeeper;

    static TimeSpan dtOffset = TimeSpan.Zero;

    public static DateTime GetUtc()
    {
        return DateTime.UtcNow + dtOffset;
    }

    static IEnumerator GetTimeOffset(Action<DateTime> callback)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(SERVER_URI))
        {
            // Yields SendWebRequest, so the response header is available once this resumes.
            yield return request.SendWebRequest();
            string dt = request.GetResponseHeader("DATE");
            if (!string.IsNullOrEmpty(dt))
                dtOffset = DateTime.Parse(dt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal) - DateTime.UtcNow;
            if (callback != null)
                callback(DateTime.UtcNow + dtOffset);
        }
    }
}
