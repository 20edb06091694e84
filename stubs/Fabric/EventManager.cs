// Stand-in for the Fabric audio middleware (namespace Fabric): the EventManager keeps, per event
// name, whether it plays, its volume and pitch and the parameters set; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public enum EventAction { PlaySound, StopSound, StopAll, SetVolume, SetPitch }

    public class EventManager
    {
        public static readonly EventManager Instance = new EventManager();

        /// <summary>Event name to its values: "playing" (1 or 0), "volume", "pitch" and parameters.</summary>
        public readonly Dictionary<string, Dictionary<string, float>> events = new Dictionary<string, Dictionary<string, float>>();

        Dictionary<string, float> Event(string name)
        {
            if (!events.TryGetValue(name, out Dictionary<string, float> values)) events[name] = values = new Dictionary<string, float>();
            return values;
        }

        public void PostEvent(string eventName, EventAction action, GameObject gameObject = null)
        {
            PostEvent(eventName, action, null, gameObject);
        }

        public void PostEvent(string eventName, EventAction action, object parameter, GameObject gameObject)
        {
            if (action == EventAction.SetVolume) Event(eventName)["volume"] = Convert.ToSingle(parameter);
            else if (action == EventAction.SetPitch) Event(eventName)["pitch"] = Convert.ToSingle(parameter);
            else Event(eventName)["playing"] = action == EventAction.PlaySound ? 1f : 0f;
        }

        public void SetParameter(string eventName, string parameterName, float value, GameObject gameObject)
        {
            Event(eventName)[parameterName] = value;
        }
    }
}
