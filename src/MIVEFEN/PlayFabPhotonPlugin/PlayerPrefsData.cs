/*
 * Serializable container pairing revision metadata with a string-to-string map of player
 * preference values.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public class PlayerPrefsData
    {
        public RevisionData revisionData;
        public Dictionary<string, string> playerPrefs = new Dictionary<string, string>();
    }
}
