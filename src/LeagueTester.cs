/*
 * Swaps two animated objects with the X key. The first is activated at start, and each X press
 * sends deactivation to the one shown and activation to the other. cliked records which one is
 * currently active.
 */
using UnityEngine;

public class LeagueTester : MonoBehaviour
{
	private void Start()
	{
		this.a_pierwszy = this.ligaPierwsza.GetComponent<Animator>();
		this.a_drugi = this.ligaDruga.GetComponent<Animator>();
		this.a_pierwszy.SetTrigger("activation");
	}

	private void Update()
	{
		if (Input.GetKeyDown("x"))
		{
			if (!this.cliked)
			{
				this.a_pierwszy.SetTrigger("deactivation");
				this.a_drugi.SetTrigger("activation");
				this.cliked = true;
			}
			else
			{
				this.a_pierwszy.SetTrigger("activation");
				this.a_drugi.SetTrigger("deactivation");
				this.cliked = false;
			}
		}
	}

	public GameObject ligaPierwsza;

	public GameObject ligaDruga;

	private Animator a_pierwszy;

	private Animator a_drugi;

	private bool cliked;
}
