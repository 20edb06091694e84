/*
 * Serializable stage and opponent records held in the stages asset. The copy constructors make
 * deep copies, so callers can trim opponent lists and scale rewards without touching the asset.
 * Stage.GetOpponent maps a global opponent id to its slot in a stage of 20 opponents.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Stage
{
    public int stageNumber;
    public List<Opponent> opponents;
    public int opponentsInStage;

    public Stage()
    {
    }

    public Stage(Stage copy)
    {
        stageNumber = copy.stageNumber;
        opponentsInStage = copy.opponentsInStage;

        // A new list of copied opponents, so removing entries from the copy leaves the source list
        // intact.
        opponents = new List<Opponent>(copy.opponents.Count);

        for (int i = 0; i < copy.opponents.Count; i++)
        {
            opponents.Add(new Opponent(copy.opponents[i]));
        }
    }

    internal Opponent GetOpponent(int opponentID)
    {
        // Ids run across all stages, so id % 20 gives the position within a stage. Multiples of 20
        // give 0 and map to the last slot; 40 reads opponents[19] and 41 reads opponents[0].
        int index = opponentID % 20;
        if (index == 0)
        {
            index = 20;
        }
        return opponents[index - 1];
    }
}

[System.Serializable]
public class Opponent
{
    public int id;
    public int numberInStage;
    public int stageNumber;
    [SerializeField]
    public BigNumber rewardSoft;
    [SerializeField]
    public BigNumber gearScore;
    public UnitType rewardType;
    public OpponentType type;
    public float timeLimit;

    public bool bonusOpponent;

    public Opponent()
    {
    }

    public Opponent (Opponent copy)
    {
        id = copy.id;
        numberInStage = copy.numberInStage;
        stageNumber = copy.stageNumber;
        type = copy.type;
        timeLimit = copy.timeLimit;
        bonusOpponent = copy.bonusOpponent;

        rewardSoft = new BigNumber(copy.rewardSoft);
        // Every copy gets the Soft reward type, whatever the source holds.
        rewardType = UnitType.Soft;
        gearScore = new BigNumber(copy.gearScore);
    }
}
