using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller that manipulating premium value.
/// </summary>
public class PremiumValue : MonoBehaviour
{
	// Premium value.
	public Text amount;

	void Update ()
	{
		// The text is rewritten every frame, so no event subscription is needed.
		amount.text = PlayerAmountController.Instance.PremiumAmount.GetAmount ();
	}
}
