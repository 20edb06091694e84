using System.Collections.Generic;
using UnityEngine;

// Lists a road module's renderers that carry no lightmap settings of their own.
public class ModuleExplorer : MonoBehaviour
{
    public List<Renderer> renderersWithoutLS;
}
