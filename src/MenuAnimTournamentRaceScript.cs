/*
 * Sets up player and opponent cars for the tournament race menu animation. activateAnim loads the
 * cars, activates the object and fires the Finish or Race trigger. deactivateAnim hides the object
 * and destroys the spawned cars. Start and LoadCars both hide the static carModel objects, so only
 * the spawned copies are seen.
 */
using System;
using UnityEngine;

public class MenuAnimTournamentRaceScript : MonoBehaviour
{
	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
		if (!this.finish)
		{
			this.animator.SetTrigger("Race");
		}
		else
		{
			this.animator.SetTrigger("Finish");
		}
		for (int i = 0; i < this.carModel.Length; i++)
		{
			this.carModel[i].SetActive(false);
		}
	}

	private void Update()
	{
	}

	public void activateAnim(bool tournamentFinish)
	{
		this.finish = tournamentFinish;
		this.LoadCars(this.player, ref this.opponent);
		base.gameObject.SetActive(true);
		if (this.finish)
		{
			this.animator.SetTrigger("Finish");
		}
		else
		{
			this.animator.SetTrigger("Race");
		}
	}

	public void deactivateAnim()
	{
		base.gameObject.SetActive(false);
		this.DestroyOpponents();
		if (this.playerPrefab != null)
		{
			UnityEngine.Object.Destroy(this.playerPrefab);
		}
	}

	private void DestroyOpponents()
	{
		// Entries for empty slots stay null and are skipped.
		for (int i = 0; i < this.opponentPrefab.Length; i++)
		{
			if (this.opponentPrefab[i] != null)
			{
				UnityEngine.Object.Destroy(this.opponentPrefab[i]);
			}
		}
	}

	/// <summary>
	/// opp holds one car index per opponent slot. A 0 leaves the slot empty; any other value
	/// indexes carPrefab, and the copy goes under the opponentHolder with the same index, so
	/// opponentHolder needs at least opp.Length entries. Example: {0, 3} leaves slot 0 empty and
	/// puts carPrefab[3] under opponentHolder[1].
	/// </summary>
	public void LoadCars(int player, ref int[] opp)
	{
		// The previous opponents are destroyed before the array is replaced, because their
		// references are lost once it is.
		if (this.opponentPrefab != null)
		{
			this.DestroyOpponents();
		}
		this.opponentPrefab = new GameObject[opp.Length];
		for (int i = 0; i < this.carModel.Length; i++)
		{
			this.carModel[i].SetActive(false);
		}
		// Current car IDs are counted from 1: ID 1 maps to carModels[0].
		GameObject tempPlayerPrefab = CarHolder.instance.carModels[CarManager.Instance.GetCurrentCarID() - 1];
		if (this.playerPrefab != null)
		{
			UnityEngine.Object.Destroy(this.playerPrefab);
		}
		this.playerPrefab = (UnityEngine.Object.Instantiate(tempPlayerPrefab, base.transform.position, base.transform.rotation, this.playerHolder) as GameObject);
		this.playerPrefab.GetComponent<SetRotation>().AutoDisableAnimOverDistance = false;
		this.playerPrefab.GetComponent<Car>().rotateWeels = true;
		this.playerPrefab.transform.localPosition = Vector3.zero;
		for (int j = 0; j < opp.Length; j++)
		{
			if (opp[j] != 0)
			{
				// The copy is created at this object's position and then moved to its holder's
				// origin.
				this.opponentPrefab[j] = (UnityEngine.Object.Instantiate(this.carPrefab[opp[j]], base.transform.position, base.transform.rotation, this.opponentHolder[j]) as GameObject);
				this.opponentPrefab[j].transform.localPosition = Vector3.zero;
			}
		}
	}

	public int player;

	public Transform playerHolder;

	public Transform[] opponentHolder;

	private GameObject playerPrefab;

	private GameObject[] opponentPrefab;

	public GameObject[] carPrefab;

	public GameObject[] carModel;

	public bool finish;

	public Animator animator;

	public int[] opponent = new int[7];
}
