/*
 * Runs the game's tutorials as a static state machine shared across the app. currentTutorial names
 * the active tutorial and step holds its position. ChangeStep moves step through the sequence for
 * a given tutorial, then fires MakeStep so listeners can redraw. Completion is saved as
 * PlayerPrefsController flags, which Init reads to pick the pending tutorial and its starting
 * step. The upgrade and skill tutorials chain off money: finishing the previous tutorial
 * subscribes BuyFirstUpgrade or UnlockSkill to SoftAction, and once the soft amount covers the
 * first cost the matching Start method unsubscribes it and begins.
 */
using UnityEngine;

public class TutorialController
{

	private const string tutorialLabel = "TutorialFinished";
	private const string tutorialSkipLabel = "TutorialSkip";
	private const string upgradeTutorialLabel = "UpgradeTutorialFinish";
	private const string skillTutorialLabel = "SkillTutorialFinish";
	private const string adTutorialLabel = "AdTutorialFinish";
	private const string ascendTutorialLabel = "AscendTutorialFinish";
	private const string cardTutorialLabel = "CardTutorialFinish";
	private const string nicknameLabel = "NicknameFinish";
	private const int tapPracticeGear = 3;
	public const int secondGP = 51;
	public const int secondTurnament = 2;
	public const float tapPracticeTime = 30f;
	public const int tapPracticeCount = 2;
	public const int maxNitroTaps = 5;

	public static TutorialType currentTutorial;
	/// <summary>
	/// All tutorial types share this one step field, so only one sequence can be in progress. Start
	/// methods that require step == Finish refuse to begin while another tutorial runs.
	/// </summary>
	private static TutorialStep step;
    public static bool tutorialFinished;
	public static bool tutorialSkip;
	public static bool tapPracticeFinished;

	/// <summary>
	/// Raised with the tutorial type after each step change and each tutorial start. It is null
	/// when nothing listens, which every caller checks.
	/// </summary>
	public static System.Action<TutorialType> MakeStep;

	//ads
	public static float adsStart = -1f;
	public static float nicknameStart = -1f;

	public static int nitroTaps;

	public static void Init ()
	{
        // tutorialFinished mirrors the skill tutorial flag, the last flag in the basic, upgrade
        // and skill chain.
        tutorialFinished = PlayerPrefsController.GetBool(skillTutorialLabel,false);
		tutorialSkip = PlayerPrefsController.GetBool(tutorialSkipLabel, false);
		tapPracticeFinished = false;
		nitroTaps = 0;

		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
		// The chain is checked in order. With skip set, nothing is chosen and step stays Finish.
		// Otherwise the first unfinished tutorial wins: basic starts at LetsStart, while upgrade
		// and skill only subscribe to SoftAction and wait for enough money.
		if (tutorialSkip) {
		} else if (!PlayerPrefsController.GetBool (tutorialLabel, false)) {
						currentTutorial = TutorialType.Basic;
						step = TutorialStep.LetsStart;
				} else if (!PlayerPrefsController.GetBool (upgradeTutorialLabel, false)) {
						PlayerAmountController.Instance.SoftAction += BuyFirstUpgrade;
				} else if (!PlayerPrefsController.GetBool (skillTutorialLabel, false)) {
						PlayerAmountController.Instance.SoftAction += UnlockSkill;
		}

		// Once the upgrade tutorial is done, a pending nickname prompt is scheduled one second
		// from now, as PartsEnd also does.
		if (PlayerPrefsController.GetBool (upgradeTutorialLabel, false) && !PlayerPrefsController.GetBool (nicknameLabel, false)) {
			nicknameStart = Time.time + 1f;
		}

		// A finished card tutorial shows the cash multiplier item, here on reload and in CardStep
		// on completion.
		if(PlayerPrefsController.GetBool(cardTutorialLabel,false)){
			GameController.Instance.CashMultiplerItem.SetActive(true);
		}
	}

	public static TutorialStep GetStep(){
		return step;
	}

	private bool canStartAdsTut(){
		if (adsStart < Time.time && adsStart > 0) {
			return true;
		}
		return false;
	}

	public static bool GetAdTutorialStatus(){
		return PlayerPrefsController.GetBool(adTutorialLabel,false);
	}

	public static void StartAdsTutorial(bool force = false){
	}

	public static void StartAscendTutorial(){
		// Only starts on exactly stage secondGP, not after it, and does not check step, unlike the
		// card and skill tutorials.
		bool isTourn = (StagesManager.LoadCurrentStage ().stageNumber == secondGP);
		if (!PlayerPrefsController.GetBool(ascendTutorialLabel,false) && isTourn) {
			// Trophy popups are switched off for the tutorial. Of the finish methods, FinishCard
			// and Finish set canShow back to true.
			if(Trophy.instance != null){
				Trophy.instance.canShow = false;
			}
			currentTutorial = TutorialType.Ascending;
			if (GUIController.instance.daily.gameObject.activeSelf) {
				GUIController.instance.daily.Close ();
			}
			step = TutorialStep.StartAscending;

			if(MakeStep != null){
				MakeStep(TutorialType.Ascending);
			}
		}
	}

    public static bool AscendTutorialEnd()
    {
        return PlayerPrefsController.GetBool(ascendTutorialLabel, false);
    }

	public static void StartCardTutorial(){
		// Cards open from stage secondTurnament onward, and only while no other tutorial holds
		// step.
		bool isCardPoint = (StagesManager.LoadCurrentStage ().stageNumber >= secondTurnament);
		if (!PlayerPrefsController.GetBool(cardTutorialLabel,false) && isCardPoint && step == TutorialStep.Finish) {
			if(Trophy.instance != null){
				Trophy.instance.canShow = false;
			}
			currentTutorial = TutorialType.Cards;
			if (GUIController.instance.daily.gameObject.activeSelf) {
				GUIController.instance.daily.Close ();
			}

			// If cards were already received, the sequence resumes at OpenAlbum and skips the
			// pack-opening steps.
			if(PlayerPrefsController.GetBool("Tutorial_Cards_Received",false)){
				step = TutorialStep.OpenAlbum;
			}else{
				step = TutorialStep.StartCards;
			}


			if(MakeStep != null){
				MakeStep(TutorialType.Cards);
			}
		}
	}

    public static void StartUpgradeTutorial()
    {
        BasicUpgradeParameter param = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(BasicUpgradeType.SteeringWheel, 1);
		BigNumber cost = param.totalCost;
		bool money = PlayerAmountController.Instance.SoftAmount >= cost;
        // The upgrade tutorial starts once soft currency covers the level 1 steering wheel cost.
        // The SoftAction handler is removed first, so later currency changes do not start it
        // again.
        if (!PlayerPrefsController.GetBool(upgradeTutorialLabel, false) && money)
        {
            PlayerAmountController.Instance.SoftAction -= BuyFirstUpgrade;
			currentTutorial = TutorialType.Upgrade;
			step = TutorialStep.BuyFirstUpgradePopup;

			if (MakeStep != null) {
				MakeStep (currentTutorial);
			}
		}
	}

	public static void StartSkillTutorial(){
		BigNumber cost = SkillsManager.GetSkillUpgradeCost(0);
		bool money = PlayerAmountController.Instance.SoftAmount >= cost;
		// Follows the upgrade tutorial's pattern, using the cost of skill 0 and the extra rule
		// that no other tutorial is running. When a check fails, UnlockSkill stays subscribed and
		// tries again on the next SoftAction.
		if (!PlayerPrefsController.GetBool(skillTutorialLabel, false) && money && step == TutorialStep.Finish) {
			PlayerAmountController.Instance.SoftAction -= UnlockSkill;
			currentTutorial = TutorialType.Skills;
			step = TutorialStep.UnlockSkillPopup;

			if (MakeStep != null) {
				MakeStep (currentTutorial);
			}
		}
	}

	public static void ChangeStep(TutorialType type = TutorialType.Basic ){
		// Hides an open ad popup before every step change.
		if (GUIController.instance.adPopup.gameObject.activeSelf) {
			GUIController.instance.adPopup.gameObject.SetActive(false);
		}

		// Basic, Ascending and Cards ignore the call once their flag is saved; Upgrade and Skills
		// always advance.
		switch (type){
			case TutorialType.Basic:
			if(!PlayerPrefsController.GetBool(tutorialLabel,false)){
				BasicSteps();
			}
			break;
			case TutorialType.Upgrade:
					UpgradeSteps();
			break;
			case TutorialType.Skills:
					SkillsSteps();
			break;
			case TutorialType.Ascending:
			if(!PlayerPrefsController.GetBool(ascendTutorialLabel,false)){
				AscendStep();
			}
			break;
			case TutorialType.Cards:
			if(!PlayerPrefsController.GetBool(cardTutorialLabel,false)){
				CardStep();
			}
			break;
			default:
			break;
		}
	}

	private static void AdSteps(){
		switch (step) {
		case TutorialStep.StartAds:
			step = TutorialStep.WaitForTurn;
			break;
		case TutorialStep.WaitForTurn:
			step = TutorialStep.Turn;
			break;
		case TutorialStep.Turn:
			step = TutorialStep.Finish;
			currentTutorial = TutorialType.None;
			break;
		default:
			break;
		}
	}

	private static void CardStep(){
		// Steps not listed leave step unchanged, but MakeStep still fires.
		switch(step){
		case TutorialStep.StartCards:
			step = TutorialStep.CollectInfo;
			break;
		case TutorialStep.CollectInfo:
			step = TutorialStep.CardsPanel;
			break;
		case TutorialStep.CardsPanel:
			step = TutorialStep.CardPacks;
			break;
		case TutorialStep.CardPacks:
			step = TutorialStep.IronPack;
			break;
		case TutorialStep.IronPack:
			step = TutorialStep.CardAnimation;
			break;
		case TutorialStep.CardAnimation:
			step = TutorialStep.OpenAlbum;
			break;
		case TutorialStep.OpenAlbum:
			step = TutorialStep.UpgradeCard;
			break;
		case TutorialStep.UpgradeCard:
			step = TutorialStep.CloseAlbum;
			break;
		case TutorialStep.CloseAlbum:
			// The last step saves the flag, reveals the cash multiplier item and calls
			// MenuPanel.SetLockers.
			step = TutorialStep.Finish;
			currentTutorial = TutorialType.None;
			PlayerPrefsController.SetBool(cardTutorialLabel,true);
			GameController.Instance.CashMultiplerItem.SetActive(true);
			MenuPanel.instance.SetLockers();
			break;
		}

		if (MakeStep != null) {
			MakeStep(TutorialType.Cards);
		}
	}

    public static bool GetCardTutorialFinish() {
        return PlayerPrefsController.GetBool(cardTutorialLabel, false);
    }

	private static void AscendStep(){
		switch (step) {
		case TutorialStep.StartAscending:
			step = TutorialStep.AscendInfo;
			break;
		case TutorialStep.AscendInfo:
			step = TutorialStep.OpenAscendPanel;
			break;
		case TutorialStep.OpenAscendPanel:
			step = TutorialStep.AscendAction;
			break;
		case TutorialStep.AscendAction:
			step = TutorialStep.AscendInfoPopup;
			break;
		case TutorialStep.AscendInfoPopup:
			step = TutorialStep.AscendLeagueInfo;
			break;
		case TutorialStep.AscendLeagueInfo:
			// Completion is saved before step resets, so ChangeStep ignores any further Ascending
			// calls.
			PlayerPrefsController.SetBool(ascendTutorialLabel,true);
			MenuPanel.instance.SetLockers();
			step = TutorialStep.Finish;
			currentTutorial = TutorialType.None;
			break;
		}

		if (MakeStep != null) {
			MakeStep(TutorialType.Ascending);
		}
	}

	private static void BasicSteps ()
	{
		switch (step) {
		case TutorialStep.Start:
			step = TutorialStep.LetsStart;
			break;
		case TutorialStep.LetsStart:
			step = TutorialStep.PlayerPerformance;
			break;
		case TutorialStep.PlayerPerformance:
			step = TutorialStep.PerformanceDifference;
			break;
		case TutorialStep.PerformanceDifference:
			step = TutorialStep.ProgressBar;
			break;
		case TutorialStep.ProgressBar:
			step = TutorialStep.PerformancePanel;
			break;
		case TutorialStep.PerformancePanel:
			step = TutorialStep.PracticeTappingPopup;
			break;
		case TutorialStep.PracticeTappingPopup:
			step = TutorialStep.PracticeTapping;
			break;
		case TutorialStep.PracticeTapping:
			step = TutorialStep.BeatFirstOpponentPopup;
			break;
		case TutorialStep.BeatFirstOpponentPopup:
			step = TutorialStep.BeatFirstOpponent ;
			break;
		case TutorialStep.BeatFirstOpponent:
			step = TutorialStep.ActiveNitoPopup;
			break;
		case TutorialStep.ActiveNitoPopup:
			step = TutorialStep.NitroInfo;
			break;
		case TutorialStep.NitroInfo:
			step = TutorialStep.BeatFirstOpponentEnd;
			break;
		case TutorialStep.BeatFirstOpponentEnd:
			step = TutorialStep.MoneyForOpponent;
			break;
		case TutorialStep.MoneyForOpponent:
			step = TutorialStep.MoneyToUpgrade;
			break;
		case TutorialStep.MoneyToUpgrade:
			step = TutorialStep.BeatMoreOpponentsPopup;
			break;
		// Finishing basic saves its flag and subscribes BuyFirstUpgrade, which hands over to the
		// upgrade tutorial once money allows.
		case TutorialStep.BeatMoreOpponentsPopup:
			PlayerAmountController.Instance.SoftAction += BuyFirstUpgrade;
			PlayerPrefsController.SetBool(tutorialLabel,true);
			MenuPanel.instance.SetLockers();
			step = TutorialStep.Finish;
			currentTutorial = TutorialType.None;
			break;
		default:
			break;
		}

		if (MakeStep != null) {
			MakeStep(TutorialType.Basic);
		}
	}

	private static void UpgradeSteps ()
	{
		switch (step) {
		case TutorialStep.BuyFirstUpgradePopup:
			step = TutorialStep.PartsPopup;
			break;
		case TutorialStep.PartsPopup:
			step = TutorialStep.BuyUpgrade;
			break;
		// The flag is saved here already, so a restart after the purchase does not replay the
		// upgrade tutorial; PartsEnd saves it again.
		case TutorialStep.BuyUpgrade:
			step = TutorialStep.CloseParts;
			PlayerPrefsController.SetBool(upgradeTutorialLabel, true);
			break;
		case TutorialStep.CloseParts:
			step = TutorialStep.PartsEnd;
			break;
		// step becomes Finish, but currentTutorial stays Upgrade until one more
		// ChangeStep(Upgrade) reaches the Finish case.
		case TutorialStep.PartsEnd:
			PlayerAmountController.Instance.SoftAction += UnlockSkill;
			PlayerPrefsController.SetBool (upgradeTutorialLabel, true);
			nicknameStart = Time.time + 1f;
			step = TutorialStep.Finish;
			MenuPanel.instance.SetLockers();
			break;
		case TutorialStep.Finish:
			currentTutorial = TutorialType.None;
			break;
		default:
			break;
		}

		if (MakeStep != null) {
			MakeStep(TutorialType.Upgrade);
		}
	}

	private static void SkillsSteps ()
	{
		switch (step) {
		case TutorialStep.StartSkill:
			step = TutorialStep.UnlockSkillPopup;
			break;
		case TutorialStep.UnlockSkillPopup:
			step = TutorialStep.OpenSkillMenu;
			break;
		case TutorialStep.OpenSkillMenu:
			step = TutorialStep.UnlockSkill;
			break;
		case TutorialStep.UnlockSkill:
			step = TutorialStep.CloseSkill;
			break;
		case TutorialStep.CloseSkill:
			step = TutorialStep.SkillEnd;
			break;
		case TutorialStep.SkillEnd:
			step = TutorialStep.UseSkill;
			break;
		case TutorialStep.UseSkill:
			step = TutorialStep.EndPopup;
			break;
		// Finish saves all three chain flags. currentTutorial is cleared by the next
		// ChangeStep(Skills).
		case TutorialStep.EndPopup:
			step = TutorialStep.Finish;
			Finish ();
			break;
		case TutorialStep.Finish:
			currentTutorial = TutorialType.None;
			break;
		default:
			break;
		}

		if (MakeStep != null) {
			MakeStep (TutorialType.Skills);
		}
	}

	public static void CheckTapPracticeFinish ()
	{
		// count ends as the highest gear index whose percentRequire the current nitro has reached
		// and whose multiplier exceeds 1, and practice counts as done from index 1. For example,
		// requirements 0, 0.3 and 0.6 with multipliers 1, 1.5 and 2 and a nitro amount of 0.4 give
		// count 1.
		float percent = 1;
		int count = 0;
		for (int i = 0; i < NitroPanel.instance.carGears.Count; i++) {
			if (NitroPanel.instance.nitroAmount >= NitroPanel.instance.carGears[i].percentRequire
			    && percent < NitroPanel.instance.carGears[i].nitroMultiplier) {
				count = i;
			}
		}

		if (count >= 1) {
			tapPracticeFinished = true;
		}
	}

	public static void Beat1stOpponent ()
	{
		// Jumps straight to BeatFirstOpponentEnd, skipping the nitro popup steps, and fires no
		// MakeStep.
		step = TutorialStep.BeatFirstOpponentEnd;
	}

	public static void FinishBasic ()
	{
		// Reaches the same end state as the last BasicSteps case, but without MakeStep or
		// SetLockers.
		PlayerPrefsController.SetBool (tutorialLabel, true);
		PlayerAmountController.Instance.SoftAction += BuyFirstUpgrade;
		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
	}

	public static void FinishUpgrade ()
	{
		PlayerPrefsController.SetBool (upgradeTutorialLabel, true);
		PlayerAmountController.Instance.SoftAction += UnlockSkill;
		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
	}

	public static void FinishSkill ()
	{
		// Unlike Finish, this saves only the skill flag and neither calls SaveAll nor restores
		// trophies.
		tutorialFinished = true;
        PlayerPrefsController.SetBool (skillTutorialLabel, true);
		GUIController.instance.ShowDaily (false);
		GameController.Instance.starterPackManager.Init ();
		// adsStart is set 300 seconds past Time.time; it holds -1 until a finish method sets it.
		adsStart = Time.time + 300f;
		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
	}

	public static void FinishCard(){
		PlayerPrefsController.SetBool (cardTutorialLabel, true);
		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
		Trophy.instance.canShow = true;
	}

	public static void FinishAscend(){
		PlayerPrefsController.SetBool (ascendTutorialLabel, true);
		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
	}

	public static void FinishAds (){
		PlayerPrefsController.SetBool (adTutorialLabel, true);
		currentTutorial = TutorialType.None;
		step = TutorialStep.Finish;
	}

	public static void Finish ()
	{
		tutorialFinished = true;
        PlayerPrefsController.SetBool (skillTutorialLabel, true);
		PlayerPrefsController.SetBool (upgradeTutorialLabel, true);
		PlayerPrefsController.SetBool (tutorialLabel, true);
		// SaveAll is called only here, after the three flags are set, so the chain's completion is
		// written out together.
		PlayerPrefsController.SaveAll ();
		MenuPanel.instance.SetLockers();
		GUIController.instance.ShowDaily (false);
		GameController.Instance.starterPackManager.Init ();

		adsStart = Time.time + 300f;
		Trophy.instance.canShow = true;
	}

	public static void Skip(){
		// Only tutorialSkip and the saved flags change. The current step is left as it is, and
		// Init picks no tutorial on the next start.
		tutorialSkip = true;
		PlayerPrefsController.SetBool(adTutorialLabel,true);
		PlayerPrefsController.SetBool(tutorialSkipLabel, true);
		GameController.Instance.starterPackManager.Init ();
	}

	private static void BuyFirstUpgrade ()
	{
		// Rechecks the cost so StartUpgradeTutorial is attempted only once the player can afford
		// it; that method checks again itself.
		BasicUpgradeParameter param = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(BasicUpgradeType.SteeringWheel, 1);
		BigNumber cost = param.totalCost;
		if (PlayerAmountController.Instance.SoftAmount >= cost) {
			TutorialController.StartUpgradeTutorial ();
		}
	}

	private static void UnlockSkill ()
	{
        BigNumber cost = SkillsManager.GetSkillUpgradeCost(0);
        if (PlayerAmountController.Instance.SoftAmount >= cost) {
			TutorialController.StartSkillTutorial ();
		}
	}
}
