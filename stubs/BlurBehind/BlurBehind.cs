// Stand-in for the BlurBehind camera effect: a behaviour switched on and off; nothing is drawn.
using UnityEngine;

public class BlurBehind : MonoBehaviour
{
}
