using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Controller that manipulating progress bar of the stage
/// </summary>
public class ProgressBarController : MonoBehaviour
{
	public static ProgressBarController instance;

	/// <summary>
	/// A UI element that shows number of enemys in stage
	/// </summary>
	public Text enemyInStage;

	/// <summary>
	/// A UI element that shows reward after defeating opponent
	/// </summary>
	public TMP_Text reward;

	/// <summary>
	/// A UI element that shows progress through stage
	/// </summary>
	public Image progressBar;

	/// <summary>
	/// A UI element that shows progress boss time
	/// </summary>
	public Image progressBarTime;

	/// <summary>
	/// GameObject for the progress boss time UI element
	/// </summary>
	public GameObject progressBarTimeBackground;

	/// <summary>
	/// GameObject for the 'boss battle' button UI element
	/// </summary>
	public GameObject bossBattleButton;

	/// <summary>
	/// GameObject for the 'quit boss battle' button UI element
	/// </summary>
	public GameObject quitBossBattleButton;

	public Animation flare;
	public Animation glow;

	/// <summary>
	/// Opponent cash animation
	/// </summary>
	public Animation cashSoft;

	/// <summary>
	/// Boss cash animation
	/// </summary>
	public Animation cashCollect;
	public AudioSource cashSound;
	public AudioSource collectSound;
	private bool blockAnimation = false;


	/// <summary>
	/// Setting this to true immediately stops any running flare and hides both cash animations.
	/// </summary>
	public bool BlockAnimation {
		get {
			return blockAnimation;
		}
		set {
			blockAnimation = value;
			if (blockAnimation) {
				StopAnimation ();
			}
		}
	}

	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{

	}

	void Update ()
	{
		// Polled every frame: the boss button is shown only in farming mode, and other modes leave
		// it as it is.
		switch (GameManager.gameModeEnum) {
		case GameModeEnum.Normal:
			bossBattleButton.SetActive (false);
			break;
		case GameModeEnum.Farming:
			bossBattleButton.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// Show the reward after defeating opponent
	/// </summary>
	public void SetReward (string _reward)
	{
		reward.text = _reward;
	}

	/// <summary>
	/// Show progress through stage
	/// </summary>
	/// <param name="_enemyInStage">Count of the enemys, that has already been defeated</param>
	/// <param name="_enemysInStage">Count of enemys in stage</param>
	public void SetEnnemyInStage (int _enemyInStage, int _enemysInStage)
	{
		// The total is never shown below the defeated count, e.g. 6 of 5 becomes "6/7".
		if (_enemysInStage < _enemyInStage) {
			_enemysInStage = _enemyInStage + 1;
		}
		enemyInStage.text = _enemyInStage.ToString () + "/" + _enemysInStage.ToString ();
	}

	/// <summary>
	/// Update the progress bar for opponent battle
	/// </summary>
	/// <param name="_progress">opponent's progress</param>
	/// <param name="timetoDefeat">Time to defeat the opponent</param>
	public void UpdateProgressBar (float _progress, float timetoDefeat)
	{
		// Opponent battles hide the boss timer bar, which UpdateProgressBarBoss turns back on.
		if (progressBarTime.enabled) {
			progressBarTime.enabled = false;
			progressBarTimeBackground.SetActive (false);
		}
		// Full width is 500 units and shrinks as progress rises: progress 0.3 gives 350, and
		// progress above 1 is clamped to 0.
		float per = 1 - _progress;
		if (per < 0) {
			per = 0;
		}
		progressBar.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, per * 500f);
		// The flare starts when the time left is under half the clip length, and may be restarted
		// on each update that stays under it.
		if (timetoDefeat < flare.clip.length / 2) {
			ActiveFlare ();
		}

		if (timetoDefeat < (glow.clip.length / 2) && !BlockAnimation) {
			// Coroutines are started by name, so renaming PlayGlow breaks this silently.
			StartCoroutine ("PlayGlow");
		}
		ActiveSoft (_progress);
	}

	/// <summary>
	/// Update the progress bar for boss battle
	/// </summary>
	/// <param name="_progress">Boss's progress</param>
	/// <param name="_progressTime">Boss's progress time</param>
	/// <param name="maxTime">Max boss time</param>
	/// <param name="timeToDefeat">Time to defeat the boss</param>
	public void UpdateProgressBarBoss (float _progress, float _progressTime, float maxTime, float timeToDefeat)
	{

		if (!progressBarTime.enabled) {
			progressBarTimeBackground.SetActive (true);
			progressBarTime.enabled = true;
		}
		float per = 1 - _progress;
		if (per < 0) {
			per = 0;
		}
		progressBar.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, per * 500f);

		per = 1 - _progressTime;
		if (per < 0) {
			per = 0;
		}
		progressBarTime.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, per * 500f);
		// The boss flare threshold is the full clip length, whereas opponents use half.
		if (timeToDefeat < flare.clip.length) {
			ActiveFlare ();
		}

		if (timeToDefeat < (glow.clip.length / 2) && !BlockAnimation) {
			StartCoroutine ("PlayGlow");
		}
		ActiveCollect (_progress);
	}

	/// <summary>
	/// Start boss battle
	/// </summary>
	public void InitBossBattle ()
	{
		if (GameManager.gameModeEnum == GameModeEnum.Farming) {
			// Switching to Normal mode before clearing lets the boss fight start from an empty
			// opponent list.
			GameManager.gameModeEnum = GameModeEnum.Normal;
			OpponentsController.Instance.ClearOpponents ();
			GameManager.BossBattle ();
		}
	}

	/// <summary>
	/// Quit boss battle
	/// </summary>
	public void QuitBossBattle ()
	{
		if (GameManager.gameModeEnum == GameModeEnum.Normal) {
			GameManager.gameModeEnum = GameModeEnum.Farming;
			OpponentsController.Instance.ClearOpponents ();
			// Farming resumes from the last defeated opponent.
			GameController.Instance.InitOpponents (StagesManager.GetLastDefeatedOpponent ());
		}
	}

	public void PlayCash ()
	{
		StartCoroutine ("PlayOpponentCash");
	}
	public void PlayCollect ()
	{
		StartCoroutine ("PlayBossCash");
	}

	private IEnumerator PlayGlow ()
	{
		glow.gameObject.SetActive (true);
		glow.Play ();
		yield return new WaitForSeconds (glow.clip.length);
		glow.gameObject.SetActive (false);
	}

	private IEnumerator AnimateFlare ()
	{
		flare.gameObject.SetActive (true);
        flare.Play();
        yield return new WaitForSeconds (flare.clip.length);
		flare.gameObject.SetActive (false);
	}

	/// <summary>
	/// Animate a flare on progress bar
	/// </summary>
	private void ActiveFlare (float _progress = 0)
	{
		// Only starts when the object is active in the hierarchy, because StartCoroutine fails on
		// an inactive object.
		if (!BlockAnimation && gameObject.activeInHierarchy) {
			StartCoroutine ("AnimateFlare");
		}
	}

	private void ActiveCollect (float progress)
	{
		// Unlike ActiveSoft, this does not check whether the object is active.
		if (progress <= 0 && !BlockAnimation) {
			StartCoroutine ("PlayBossCash");
			StartCoroutine ("PlayOpponentCash");
		}
	}

	private void ActiveSoft (float _progress)
	{
		if (_progress <= 0 && !BlockAnimation && gameObject.activeInHierarchy) {
			StartCoroutine ("PlayOpponentCash");
		}
	}

    /// <summary>
    /// Animate the opponent's cash
    /// </summary>
    private IEnumerator PlayOpponentCash ()
	{
        cashSoft.gameObject.SetActive (true);
		cashSoft.Play ();
		if(cashSound.enabled){
            cashSound.Play();
        }
        yield return null;
	}

	/// <summary>
	/// Animate the boss's cash
	/// </summary>
	private IEnumerator PlayBossCash ()
    {
        cashCollect.gameObject.SetActive (true);
		cashCollect.Play();
		// The collect animation plays either way, while collectSound plays only when cashSound is
		// enabled, as the opponent's cash sound does.
		if(cashSound.enabled){
			collectSound.Play();
		}
		yield return 	null;
	}

	/// <summary>
	/// Stop any animations that are currently playing
	/// </summary>
	private void StopAnimation ()
	{
		if (flare.isPlaying) {
			flare.Stop ();
			flare.gameObject.SetActive (false);
		}
		cashSoft.gameObject.SetActive (false);
		cashCollect.gameObject.SetActive (false);
	}
}
