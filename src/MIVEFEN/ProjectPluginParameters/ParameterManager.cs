/*
 * A lazily built singleton that parses the settings text asset once and answers later lookups from
 * a dictionary. The constructor does all the reading, so the asset must be present at the first
 * access to Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.ProjectPluginParameters
{
    // Settings of the project's plug-ins, read from Resources/ProjectPluginParameters: "name<TAB>value" lines.
    public class ParameterManager
    {
        private static ParameterManager instance;

        public static ParameterManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ParameterManager();
                }
                return instance;
            }
        }

        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        private ParameterManager()
        {
            string text = Resources.Load<TextAsset>("ProjectPluginParameters").text;
            // Splitting on both \r and \n and dropping empty pieces handles both CRLF and LF files
            // and skips blank lines.
            foreach (string line in text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] cells = line.Split('\t');
                // Each line must contain a tab. Anything after a second tab is ignored, and a
                // repeated name keeps its last value.
                parameters[cells[0]] = cells[1];
            }
        }

        // null for a name the settings do not hold.
        public string Get(string name)
        {
            string value;
            parameters.TryGetValue(name, out value);
            return value;
        }
    }
}
