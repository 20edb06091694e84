/*
 * Keeps this object alive across scene loads until the scene named "IngameGUI" loads, then
 * destroys it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderBlend : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDestroy()
    {
        // Unsubscribes from the static scene event so it stops calling a destroyed object.
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "IngameGUI")
        {
            Destroy(gameObject);
        }
    }
}
