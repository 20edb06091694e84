/*
 * Spawns opponent cars for a stage from a pool and keeps the active ones in opponents, where this
 * class, the player car and the perk rewards all treat index 0 as the current opponent. SpawnCar
 * picks the opponent, loading the current one if none is given. NewOpponent may turn a normal
 * opponent into a bonus truck with a multiplied soft reward, and SpawnCar then scales its gear
 * score by saved progress. ClearOpponents saves the first opponent's progress and returns every
 * car to the pool. The last non-boss reward is remembered so a perk granted during a boss fight
 * still has a base value.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpponentsController : MonoBehaviour
{
    public GameObject OpponentsPrefab;
    private static OpponentsController instance;
    /// <summary>
    /// Soft reward of the most recent non-boss opponent built by NewOpponent; it keeps its default
    /// value until such an opponent is spawned.
    /// </summary>
    private BigNumber rewardForOpponentBeforeBoss;
    public OpponentController lastOnStage;
    public List<OpponentController> opponents = new List<OpponentController>();
    /// <summary>
    /// Creates a new GameObject carrying this component when no instance exists yet, so a caller
    /// reading Instance gets a controller even before any scene object has woken.
    /// </summary>
    public static OpponentsController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject g = new GameObject("OpponentsController");
                instance = g.AddComponent<OpponentsController>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    public int opponentsInStage;
    public GameObject opponentToRecycle;

    void Awake()
    {
        // A second controller destroys its own GameObject at once, so only the first registered
        // instance survives.
        if (instance == null || instance == this)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// During a boss fight this returns the reward of the last normal opponent rather than the
    /// boss's own reward.
    /// </summary>
    public BigNumber GetOpponentrewardForPerk()
    {
        if (opponents[0].opponent.type == OpponentType.Boss)
        {
            return rewardForOpponentBeforeBoss;
        }
        else
        {
            return opponents[0].opponent.rewardSoft;
        }
    }

    OpponentController NewOpponent(Opponent opponent, Transform spawnPoint)
    {
        if (opponent.type != OpponentType.Boss)
        {
            rewardForOpponentBeforeBoss = opponent.rewardSoft;
        }
        if (PlayerPrefsController.GetBool("CardTutorialFinish", false) && opponent.type == OpponentType.Normal)
        {
            // The chance is read as a percentage: a value of 25 beats the 0 to 100 roll about a
            // quarter of the time.
            if (StartParametersManager.ChanceForGoldForOpponentMultiplier() > Random.Range(0f, 100f))
            {
                opponent.bonusOpponent = true;
                // A nonzero ascend bonus replaces the default multiplier of 2, e.g. rewardSoft 100
                // becomes 200 when there is no bonus.
                if (AscendManager.GetAscendBonusByType(AscendType.SoftForOpponentMultiplier) != 0)
                {
                    opponent.rewardSoft *= AscendManager.GetAscendBonusByType(AscendType.SoftForOpponentMultiplier);
                }
                else
                {
                    opponent.rewardSoft *= 2;
                }
            }
            else
            {
                opponent.bonusOpponent = false;
            }
        }
        OpponentController oppCon;
        // Bonus opponents use the truck model and hide their gear score label; normal ones use a
        // car and show it.
        if (opponent.bonusOpponent)
        {
            oppCon = GamePrefabHolder.instance.GetTruck(spawnPoint);
            oppCon.gearscoreText.gameObject.SetActive(false);
        }
        else
        {
            oppCon = GamePrefabHolder.instance.GetOpponentCar(spawnPoint);
            oppCon.gearscoreText.gameObject.SetActive(true);
        }
        var opp = oppCon.carData;
        if (opponent.type == OpponentType.Boss)
        {
            opponent.timeLimit += AscendManager.GetAscendBonus(AscendType.BossTime);
            opp.SetDecal();
            int index = BossCarContainer.GetInstance.GetBoss(StagesDataController.LoadCurrentStageNumber() - 1).colorIndex;
        }
        oppCon.Unlock();
        return oppCon;
    }

    OpponentController RecycleOpponent(Transform spawnPoint)
    {
        opponentToRecycle.transform.position = spawnPoint.position;
        opponentToRecycle.transform.rotation = spawnPoint.rotation;
        opponentToRecycle.SetActive(true);
        OpponentController opp = opponentToRecycle.GetComponent<OpponentController>();
        opp.Unlock();
        // Clearing the field means a parked car is handed out only once, until another one is
        // stored here.
        opponentToRecycle = null;
        Car car = opp.carParent.GetComponent<Car>();
        car.SetRandomColor();
        return opp;
    }

    public OpponentController SpawnCar(Opponent opponent, Transform spawnPoint)
    {
        if (opponent == null)
        {
            opponent = StagesManager.LoadCurrentOpponent();
        }
        OpponentController opp = NewOpponent(opponent, spawnPoint);
        // The gear score is the opponent's base value multiplied by its saved progress.
        opp.progress = StagesManager.LoadOpponentProgress(opponent);
        opp._timeLimit = opponent.timeLimit;
        // change opponent gearscore
        opp._gearScore = new BigNumber(opponent.gearScore);
        opp._gearScore *= opp.progress;
        opp.opponent = opponent;
        opp.carData.SetRandomColor();

        opponents.Add(opp);
        return opp;
    }

    public void ClearOpponents()
    {
        // Requires at least one opponent in the list, because the first one's progress is saved
        // before the cars go back to the pool.
        StagesManager.SaveOpponentProgress(opponents[0].opponent, opponents[0].progress);
        foreach (var opp in opponents)
        {
            GamePrefabHolder.instance.ReturnOpponentCar(opp);
        }
        opponents = new List<OpponentController>();
    }
}
