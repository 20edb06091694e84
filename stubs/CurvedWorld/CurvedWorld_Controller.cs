// Stand-in for Curved World (VacuumShaders.CurvedWorld): the controller holds the bend and bias
// values the track sets; nothing is drawn.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public float _V_CW_Bend_X, _V_CW_Bend_Y, _V_CW_Bias_X, _V_CW_Bias_Y;
    }
}
