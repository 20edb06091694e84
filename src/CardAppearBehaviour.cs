/*
 * An Animator state hook that sets CardBoxController.appearAnimationEnd to true when its state
 * exits.
 */
using UnityEngine;

public class CardAppearBehaviour : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { 
        CardBoxController.appearAnimationEnd = true;



    }

 

}
