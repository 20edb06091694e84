/*
 * Splash object that survives scene loads until DestroyLoader removes it. The latest Awake sets
 * instance.
 */
using UnityEngine;

public class MainLoaderSplash : MonoBehaviour
{
    public static MainLoaderSplash instance;
    public MainLoaderSplash()
    {

    }
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void DestroyLoader()
    {
        Destroy(this.gameObject);
    }
}
