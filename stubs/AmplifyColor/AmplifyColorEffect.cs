// Stand-in for Amplify Color: the camera effect holds the blend amount the scripts set.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public float BlendAmount;
}
