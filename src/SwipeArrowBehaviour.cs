/*
 * On entering this animator state, disables the swipe arrow's animator if a controller instance
 * exists.
 */
using UnityEngine;

public class SwipeArrowBehaviour : StateMachineBehaviour {
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if(SwipeArrowController.instance != null) {
            SwipeArrowController.instance.DisableAnimator();
        }
    }
}
