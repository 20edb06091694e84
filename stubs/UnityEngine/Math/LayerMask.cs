// Stand-in for Unity's LayerMask: only the members the game's scripts use.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }
}
