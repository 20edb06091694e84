using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour of its own.
/// </summary>
public class LoaderController : MonoBehaviour
{

    public LoaderController()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
