/*
 * Serializable record holding a device identifier and a device model as strings.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public class RevisionData
    {
        public string deviceId;
        public string deviceModel;
    }
}
