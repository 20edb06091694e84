/*
 * Asset holding all stages. Lookups take a 1-based stage number and return deep copies, so callers
 * can change them freely.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StagesSO", menuName = "ScriptableObject/StagesSO", order = 1)]
public class StagesSO : ScriptableObject
{
    [SerializeField]
    public List<Stage> stages;

	public Stage GetStage(int stageNumber)
	{
		// Stage numbers start at 1, so stage n is list entry n-1.
		return new Stage(stages[stageNumber - 1]);
	}

    internal Opponent GetOpponent(int stageID, int opponentID)
    {
        Stage stage = GetStage(stageID);
        return stage.GetOpponent( opponentID);
    }
}
