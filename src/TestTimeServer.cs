using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An empty test component with no behaviour.
/// </summary>
public class TestTimeServer : MonoBehaviour {
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
    }
}
