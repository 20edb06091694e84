/*
 * Public entry point over StagesDataController for reading the current stage and opponent and for
 * recording progress. Defeating an opponent advances the global opponent id, wraps the in-stage
 * number after 20, and clears that opponent's saved boss progress. Defeating a stage advances the
 * stage number. Reset moves the saved position back to the start, or to a given stage and
 * opponent, and sets that opponent's progress to full.
 */
using UnityEngine;

public class StagesManager : StagesDataController
{
    public static void Init()
    {
        Instance.Load();
    }

    public static Stage LoadCurrentStage()
    {
        // Makes sure the asset is loaded before the lookup.
        Instance.Load();

        int stageNumber = StagesDataController.LoadCurrentStageNumber();

        return StagesDataController.LoadStageData(stageNumber);
    }

    public static void SetStageNumber(int stageNumber)
    {
        StagesDataController.SaveCurrentStageNumber(stageNumber);
    }

    public static Stage LoadStage(int stageNumber)
    {
        // Unlike LoadCurrentStage, this does not load the asset, so Init or LoadCurrentStage must
        // have run earlier.
        return StagesDataController.LoadStageData(stageNumber);
    }

    public static Opponent GetLastDefeatedOpponent()
    {
        int id = (StagesDataController.LoadCurrentOpponentID() - 1);
        // A current id of 1 means nothing has been defeated yet, so there is no previous opponent.
        if (id == 0)
        {
            return null;
        }

        return StagesDataController.LoadOpponent(id);
    }

    public static Opponent LoadCurrentOpponent()
    {
        int id = StagesDataController.LoadCurrentOpponentID();
        return StagesDataController.LoadOpponent(id);
    }

    public static void OpponentDefeted(Opponent opponentDefeted)
    {
        SaveCurrentOpponentID(opponentDefeted.id + 1);
        // Wraps within a stage: number 20 becomes 1, and 5 becomes 6.
        SaveCurrentOpponentNumber((opponentDefeted.numberInStage % opponentsInStage) + 1);
        DeleteOpponentProgress(opponentDefeted);
    }

	public static void StageDefeted(Stage stageDefeted)
	{
		SaveCurrentStageNumber(stageDefeted.stageNumber + 1);
	}

	public static void SaveOpponentProgress(Opponent opponent, float progress)
    {
        SaveOpponentProgressData(opponent, progress);
    }
    public static float LoadOpponentProgress(Opponent opponent)
    {
        return LoadOpponentProgressData(opponent);
    }

    public static void Reset()
    {
        SaveCurrentStageNumber(1);
        SaveCurrentOpponentNumber(1);
        SaveCurrentOpponentID(1);

        // The opponent is loaded after the new id is saved, so the progress reset applies to the
        // new current opponent.
        var opponent = LoadCurrentOpponent();
        DeleteOpponentProgress(opponent);
        SaveOpponentProgress(opponent, 1);
    }

    public static void Reset(int stageNumber, int opponentNumber)
    {
        SaveCurrentStageNumber(stageNumber);
        SaveCurrentOpponentNumber(opponentNumber);
        // Rebuilds the global id from the stage and position; stage 3, opponent 5 gives 45.
        int opponentID = (stageNumber - 1) * opponentsInStage + opponentNumber;
        SaveCurrentOpponentID(opponentID);
      
        var opponent = LoadCurrentOpponent();
        DeleteOpponentProgress(opponent);
        SaveOpponentProgress(opponent, 1);
    }
}
