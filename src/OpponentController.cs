/*
 * Opponent car that drives forward, makes random sideways turns when far from the player, sweeps
 * to a track edge on turn triggers and dodges near the trophy. Update hides the car beyond 180
 * units and its position label beyond 80, using the cached DistanceToPlayer. Lose takes the
 * opponent off the active list and reports the defeat to GameManager. It then keeps the car
 * rolling for a while and finally returns it to its pool.
 */
using System.Collections;
using UnityEngine;

public class OpponentController : CarController
{
    private bool lose;
    public BigNumber _gearScore;

    public float progress;
    public Opponent opponent;
    public Car carData;

    /// <summary>
    /// Random distance between 35 and 40 that the player must exceed before random turns are
    /// allowed.
    /// </summary>
    private float turnOffset;
    public float _timeLimit = 20f;
    public CarPool carPool;

    public void SetPathOffset(float offset)
    {
        pathOffset = offset;
        Vector3 position = carParent.transform.localPosition;
        position.x = pathOffset;
        carParent.transform.localPosition = position;
    }
    
    
    void OnEnable()
    {
        StartCoroutine("TrophyPassageCoroutine");
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
    
    

    /// <summary>
    /// The car parent is shown for one frame and then hidden; CarActive shows it again once the
    /// player is within 180 units.
    /// </summary>
    IEnumerator Start()
    {
        playerControllerTR = PlayerCarController.instance.transform;
        SetMasks();
        pathOffset = carParent.transform.localPosition.x;
        turnOffset = Random.Range(35f, 40f);
        
        StartCoroutine("TrophyPassageCoroutine");
        
        carParent.SetActive(true);
        yield return null;
        carParent.SetActive(false);
        gearscoreText.gameObject.SetActive(false);
    }

    void Update()
    {
        if (GameController.Instance.GameStop)
        {
            return;
        }

        // A lost car stops its normal driving, and MoveAfterLose moves it instead.
        if (lose)
        {
            speed = 0;
        }


        MoveCarByDeltaTime();

        // The second read reuses the value cached by the first in the same frame.
        GearscoreActive(DistanceToPlayer);
        CarActive(DistanceToPlayer);
    }

    public void SetPositionText(string text)
    {
        gearscoreText.SetText(text);
    }
    
    public void SetPositionIcon()
    {
        gearscoreText.SetIcon();
    }
    
    
    /// <summary>
    /// Maps a zero-based position to an ordinal, so 0 gives 1st and 3 gives 4th. Bonus opponents
    /// show an icon instead.
    /// </summary>
    public void SetPositionText(int position)
    {
        string t;
        if (position == 0)
            t = "1st";
        else if (position == 1)
            t = "2nd";
        else if (position == 2)
            t = "3rd";
        else
            t = (position + 1) + "th";

        if (opponent.bonusOpponent)
        {
            gearscoreText.SetIcon();
        }
        else
        {
            gearscoreText.SetText(t);
        }
        
    }
    
    
    
    

    /// <summary>
    /// Changes visibility only when the car crosses 80 units; bonus opponents get a higher label,
    /// at 1.7 instead of 1.
    /// </summary>
    void GearscoreActive(float distanceToPlayer)
    {
        if (distanceToPlayer < 80f && !gearscoreText.gameObject.activeSelf)
        {
            gearscoreText.gameObject.SetActive(true);

            if (opponent.bonusOpponent)
            {
                gearscoreText.transform.localPosition = carBody.localPosition + new Vector3(-1.11f, 1.7f, -0.7f);
            }
            else
            {
                gearscoreText.transform.localPosition = carBody.localPosition + new Vector3(-1.11f, 1, -0.7f);
            }
        }
        else if (distanceToPlayer >= 80f && gearscoreText.gameObject.activeSelf)
        {
            gearscoreText.gameObject.SetActive(false);
        }
    }

    void CarActive(float distanceToPlayer)
    {
        if (distanceToPlayer < 180f && !carParent.activeSelf)
        {
            carParent.SetActive(true);
        }
        else if (distanceToPlayer >= 180f && carParent.activeSelf)
        {
            carParent.SetActive(false);
        }
    }

    IEnumerator TrophyPassageCoroutine()
    {
        while (true)
        {
            TrophyPassage();

            yield return new WaitForSeconds(1f);
        }
    }


    /// <summary>
    /// Runs once a second. When the trophy is within 25 by Trophy.GetDistance and within 4 lateral
    /// units of this car, it sets turnBlock. If allowed, it then turns by diff + 5 when the
    /// trophy's offset is beyond the player's, otherwise by diff - 5. For example, trophy 6 and
    /// player 2 give Turn(9), which ClampMargin then limits. canStopCoroutine stays false until a
    /// Turn started with canStop true ends.
    /// </summary>
    void TrophyPassage()
    {
        if (Trophy.instance != null)
        {
            float distance = Trophy.instance.GetDistance(transform.position);

            if (distance < 25f)
            {
                float offset = Trophy.instance.pathOffset;
                float diff = offset - pathOffset;
                float diffAbs = Mathf.Abs(diff);

                if (diffAbs < 4.0f)
                {
                    StopMyCoroutine();
                    turnBlock = true;

                    diff = Trophy.instance.pathOffset - PlayerCarController.instance.pathOffset;

                    if (canStopCoroutine)
                    {
                        if (diff > 0)
                        {
                            coroutine = StartCoroutine(Turn(5f + diff, false, false));
                        }
                        else
                        {
                            coroutine = StartCoroutine(Turn(-5f + diff, false, false));
                        }
                    }

                    canStopCoroutine = false;
                }
            }
        }
    }

    /// <summary>
    /// Clears only lose; the turnBlock set by Block stays until a Turn coroutine finishes.
    /// </summary>
    public void Unlock()
    {
        lose = false;
    }
    /// <summary>
    /// Stops an allowed turn, straightens the parent and body rotations, and sets turnBlock, which
    /// blocks trigger turns and random turns.
    /// </summary>
    public void Block()
    {
        StopMyCoroutine();

        carParent.transform.localRotation = Quaternion.LookRotation(transform.forward);

        Quaternion bodyRotation;
        bodyRotation = new Quaternion();
        bodyRotation.eulerAngles = Vector3.zero;

        Quaternion carRotation;
        carRotation = new Quaternion();
        carRotation.eulerAngles = Vector3.zero;

        body.localRotation = bodyRotation;
        carBody.localRotation = carRotation;
        
        
        turnBlock = true;

       
    }

    public float GetTurnOffset()
    {
        return turnOffset;
    }

    /// <summary>
    /// Left aims at +maxOffset and any other direction at -maxOffset. ClampMargin trims that, so
    /// the car ends at the max edge or at 0; offset 3 of 10 turning left gives margin 7.
    /// </summary>
    void MoveCarOnTurn(Collider other)
    {
        TurnCollider turnCollider = other.gameObject.GetComponent<TurnCollider>();
        if (turnCollider != null)
        {
            StopMyCoroutine();
            turn = true;

            if (turnCollider.turnDirection == TurnDirection.Left)
            {
                coroutine = StartCoroutine(Turn(TrackController.instance.GetMaxOffset()));
            }
            else
            {
                coroutine = StartCoroutine(Turn(-TrackController.instance.GetMaxOffset()));
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (turnBlock)
        {
            return;
        }

        MoveCarOnTurn(other);
    }

    /// <summary>
    /// Removing the first list entry before GameManager.OpponentDefeted lets its empty-list check
    /// see the reduced count. The car goes back to the pool after time seconds.
    /// </summary>
    public void Lose(float time = 10f)
    {
        OpponentsController.Instance.opponents.RemoveAt(0);

        GameManager.OpponentDefeted(opponent);

        lose = true;

        StartCoroutine(MoveAfterLose(time));

        Invoke("RemoveCar", time);
    }

    /// <summary>
    /// Speed is clamped to 20..30, so 12 becomes 20 and 45 becomes 30, and the car moves for time
    /// seconds measured with Time.deltaTime.
    /// </summary>
    IEnumerator MoveAfterLose(float time)
    {
        float loseSpeed = speed;

        if (loseSpeed < 20f)
        {
            loseSpeed = 20;
        }

        if (loseSpeed > 30f)
        {
            loseSpeed = 30;
        }

        while (time > 0)
        {
            time -= Time.deltaTime;
            Move(loseSpeed * MIVEFEN.TimeSmoother.instance.SmoothDeltaTime());
            yield return null;
        }
    }

    public void ForceTurn(float value)
    {
        coroutine = StartCoroutine(Turn(value));
    }

    void RemoveCar()
    {
        carPool.Push(this);
    }

    /// <summary>
    /// Starts a random shift of -5 to 5 only when no turn is running, nothing blocks it and the
    /// player is farther than turnOffset. turn stays set through timeToNextTurn, which spaces these
    /// shifts apart.
    /// </summary>
    void Turn()
    {
        if (!turn && !turnBlock && DistanceToPlayer > turnOffset)
        {
            turn = true;
            coroutine = StartCoroutine(Turn(Random.Range(-5f, 5f)));
        }
    }

    /// <summary>
    /// Runs after each forward step, so random turns are checked every frame.
    /// </summary>
    protected override void ModifyOffset()
    {
        Turn();
    }
}
