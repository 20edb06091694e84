/*
 * Gives each container subclass C one lazy instance and loads its asset T from
 * Resources/ScriptableObjects under the inherited contentName.
 */
using UnityEngine;

public abstract class SOContainer<C, T> : BaseSOContainer where C : SOContainer<C, T>, new() where T : ScriptableObject
{
    private static C instance;
    protected T data;

    public static C Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new C();
            }
            return instance;
        }
    }

    public override void Load()
    {
        if (data == null)
        {
            // The asset is loaded only while data is null. init is set even if no asset was found.
            data = Resources.Load<T>("ScriptableObjects/" + contentName);
        }
        init = true;
    }
}
