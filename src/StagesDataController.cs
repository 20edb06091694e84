/*
 * Loads the stages asset from Resources once, then serves stage and opponent data along with the
 * player's saved place in it. Progress lives in PlayerPrefsController keys: the current stage
 * number, the opponent number within the stage, a global opponent id, and per-boss progress keyed
 * by opponent id. LoadStageData and LoadOpponent work on copies from StagesSO and apply ascend
 * bonuses to them, so the asset stays unchanged. Load must run before any lookup, because
 * stagesData is static and starts null.
 */
using UnityEngine;

public class StagesDataController : BaseSOContainer
{
    private const string tag = "StagesDataManager ";

    protected static int opponentsInStage = 20;
    private static StagesDataController instance;

    /// <summary>
    /// Created on first access; StagesManager reaches the loader through this shared instance.
    /// </summary>
    public static StagesDataController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StagesDataController();
            }
            return instance;
        }
    }

    private static StagesSO stagesData;
    private static bool Init;

    public StagesDataController()
    {
        contentName = "stages";
    }

    public override void Load()
    {
        // The asset is loaded only once; repeated calls just set the init flag.
        if (stagesData == null)
        {
            stagesData = Resources.Load<StagesSO>("ScriptableObjects/StagesSO");
        }
        init = true;
    }

    private static int valueRowOffset = 1;

    public static int LoadCurrentStageNumber()
    {
        return PlayerPrefsController.GetInt("CurrentStageNumber", 1);
    }

    protected static void SaveCurrentStageNumber(int currentStage)
    {
        // The stage gain is reported to the tournament before the new value is written, because
        // the difference needs the old saved value; moving from 5 to 7 submits 2.
        TournamentManager.SubmitTournamentValue(currentStage - PlayerPrefsController.GetInt("CurrentStageNumber", 1), TournamentManager.stageKey, true);
        PlayerPrefsController.SetInt("CurrentStageNumber", currentStage);
    }

    protected static int LoadCurrentOpponentNumber()
    {
        return PlayerPrefsController.GetInt("CurrentOpponentNumber", 1);
    }

    protected static void SaveCurrentOpponentNumber(int currentOpponentNumber)
    {
        PlayerPrefsController.SetInt("CurrentOpponentNumber", currentOpponentNumber);
    }

    /// <summary>
    /// Only bosses keep partial progress. Normal opponents and a null opponent give 1, the same
    /// default a boss gets when nothing is saved.
    /// </summary>
    protected static float LoadOpponentProgressData(Opponent opponent)
    {
        if (opponent != null)
        {
            if (opponent.type == OpponentType.Boss)
            {
                return PlayerPrefsController.GetFloat("OpponentProgress" + opponent.id, 1);
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }

    protected static void SaveOpponentProgressData(Opponent opponent, float opponentProgress)
    {
        if (opponent != null)
        {
            if (opponent.type == OpponentType.Boss)
            {
                PlayerPrefsController.SetFloat("OpponentProgress" + opponent.id, opponentProgress);
            }
        }
    }
    
    protected static void DeleteOpponentProgress(Opponent opponent)
    {
        PlayerPrefsController.DeleteKey("OpponentProgress" + opponent.id);
    }

    protected static int LoadCurrentOpponentID()
    {
        return PlayerPrefsController.GetInt("CurrentOpponentID", 1);
    }

    protected static void SaveCurrentOpponentID(int CurrentOpponentID)
    {
        PlayerPrefsController.SetInt("CurrentOpponentID", CurrentOpponentID);
    }

	protected static Stage LoadStageData(int stageNumber)
	{
		// A stage number past the end is clamped to the last stage.
		if (stageNumber > GetStagesCount())
		{
			stageNumber = GetStagesCount();
		}
		Stage stage = stagesData.GetStage(stageNumber);
		float bonus = AscendManager.GetAscendBonus(AscendType.LessStages);
		if (bonus != 0)
		{
			// The bonus is used as a negative count of opponents to drop. With 20 opponents and a
			// bonus of -2, it removes indices 17 and 18 and keeps the last opponent. The stage is
			// a copy, so the asset is not trimmed.
			stage.opponents.RemoveRange((int)(stage.opponents.Count + bonus - 1), (int)(-bonus));
		}
		return stage;
	}

    protected static Opponent LoadOpponent(int opponentID)
    {
        // An id past the last opponent is clamped to it.
        if (opponentID > GetOpponentsCount())
        {
            opponentID = GetOpponentsCount();
        }

        // Maps the global id to its 1-based stage: ids 1 to 20 give stage 1, and id 21 gives stage
        // 2.
        int stageID = (int)(Mathf.Floor((opponentID - 1) / 20f) + 1);

        Opponent opponent = stagesData.GetOpponent(stageID, opponentID);
        opponent.bonusOpponent = false;

        // An opponent with a time limit gets the boss time and boss reward bonuses; any other
        // opponent gets the normal reward bonus. A bonus of 0.25 multiplies the reward by 1.25.
        if (opponent.timeLimit != 0)
        {
            opponent.timeLimit += AscendManager.GetAscendBonus(AscendType.BossTime);
            opponent.rewardSoft *= (1.0f + AscendManager.GetAscendBonus(AscendType.SoftForBoss));
        }
        else
        {
            opponent.rewardSoft *= (1.0f + AscendManager.GetAscendBonus(AscendType.SoftForOpponent));
        }
        // Bonus opponents appear only after the card tutorial and only among normal opponents. The
        // chance is read as a percentage against a roll from 0 to 100.
        if (PlayerPrefsController.GetBool("CardTutorialFinish", false) &&
            opponent.type == OpponentType.Normal && StartParametersManager.ChanceForGoldForOpponentMultiplier() > UnityEngine.Random.Range(0.0f, 100.0f))
        {
            opponent.bonusOpponent = true;
            if (AscendManager.GetAscendBonusByType(AscendType.SoftForOpponentMultiplier) != 0f)
            {
                opponent.rewardSoft *= AscendManager.GetAscendBonusByType(AscendType.SoftForOpponentMultiplier);
            }
            else
            {
                // When the ascend multiplier is 0, a bonus opponent still pays double.
                opponent.rewardSoft *= 2;
            }
        }

        return opponent;
    }


	protected static int GetOpponentsCount()
    {
        // Total opponents is the stage count times 20; it is used to clamp opponent ids.
        return stagesData.stages.Count * opponentsInStage;
    }
    protected static int GetStagesCount()
    {
        // Returns 0 while the asset is not loaded, instead of throwing.
        if (stagesData != null && stagesData.stages != null)
        {
            return stagesData.stages.Count;
        }
        else
        {
            return 0;
        }
    }
}
