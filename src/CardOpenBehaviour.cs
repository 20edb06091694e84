/*
 * An Animator state hook that sets CardBoxController.isOpen to true when its state is entered.
 */
using UnityEngine;

public class CardOpenBehaviour : StateMachineBehaviour
{
 
	public CardOpenBehaviour()
	{
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CardBoxController.isOpen = true;
	}
}
