using UnityEngine;

// A pooled road module and whether it is free to be placed.
public struct Module
{
    public GameObject module;
    public bool available;
}
