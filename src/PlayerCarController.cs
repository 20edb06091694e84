/*
 * Drives the single player car each frame: it moves the car, passes opponents[0] when close
 * enough, shows swipe hints as the trophy approaches, toggles critical nitro particles and
 * refreshes the gear score label. Input arrives through TouchDown and TouchUp, which compare
 * pointer positions and start a lane-change coroutine toward the trophy's path offset. SetCarModel
 * swaps the visible Car and rewires body, carBody and pathOffset inherited from CarController.
 */
using UnityEngine;
using UnityEngine.UI;

// Player car controller
public class PlayerCarController : CarController
{

    public static PlayerCarController instance;
    public Color criticalNitroColor;
    public Color skillNitroColor;
    public Car car;
    /// <summary>
    /// Set when a pass starts; RemoveBlock clears it together with turnBlock.
    /// </summary>
    bool blockPass;
    /// <summary>
    /// Pointer position stored at TouchDown, so that TouchUp can measure the swipe.
    /// </summary>
    Vector3 downPosition;

    /// <summary>
    /// Tracks whether the critical nitro effects are on, so SetNitroActive is called only when that
    /// state changes.
    /// </summary>
    private bool nitroParticlesActive;

    public SunDirectionScript sunDirection;

    /// <summary>
    /// Destroys the previous model, instantiates the prefab at this index under carParent at its
    /// origin, and takes the new pathOffset from carParent's local x.
    /// </summary>
    private void SetCarModel(int index)
    {
        if (car != null)
        {
            Destroy(car.gameObject);
        }
        var g = Instantiate(CarHolder.instance.carModels[index]) as GameObject;
        var c = g.GetComponent<Car>();
        car = c;
        body = c.body;
        carBody = c.transform;
        g.transform.parent = carParent.transform;
        g.transform.localPosition = Vector3.zero;
        pathOffset = carParent.transform.localPosition.x;

        //particles
        c.InstantiateNitroElements();
    }

    public void SpawnCar(Color color, int index)
    {
        SetCarModel(index);
    }

    void Awake()
    {
        nitroParticlesActive = false;
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // DestroyObject(this) removes only this component and leaves the duplicate's
            // GameObject in place.
            DestroyObject(this);
        }
    }

    void Path(Transform obj)
    {
        if (obj.parent != null)
        {
            Path(obj.parent);
        }
    }
    void Start()
    {
        SetMasks();
        // Places the gear score label above and behind the car.
        gearscoreText.transform.localPosition = new Vector3(0, 0.7f, -2);
        var audioSources = GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < audioSources.Length; i++)
        {
            // Routes every child audio source, including inactive ones, into the game's car mixer
            // group.
            audioSources[i].outputAudioMixerGroup = GameController.Instance.carMixer;
        }
    }

    void Update()
    {
        // Movement runs before the proximity check, so the pass test uses this frame's position.
        MoveCarByDeltaTime();
        if (CloseToOpponent())
        {
            blockPass = true;
            // PassOpponent calculates a pass only when turnBlock is off, but the opponent is
            // blocked either way.
            PassOpponent(OpponentsController.Instance.opponents[0]);
            OpponentsController.Instance.opponents[0].Block();
        }
        TrophyPopups();
        HideTrophy();
        ActiveNitroParticles();

        gearscoreText.SetText("PR " + PlayerGearScoreController.GetTotalGearScore().GetAmount());
    }

    public void ActiveNitroParticles()
    {
        // Edge-triggered: the particles switch on when critical nitro rises above zero and off
        // when it drops to zero or below.
        if (NitroPanel.instance.nitroCritAmount > 0f && !nitroParticlesActive)
        {
            car.SetNitroActive(true, NitroType.criticalNitro);
            nitroParticlesActive = true;
        }
        else if (NitroPanel.instance.nitroCritAmount <= 0f && nitroParticlesActive)
        {
            car.SetNitroActive(false, NitroType.criticalNitro);
            nitroParticlesActive = false;
        }
    }

    public void RemoveBlock()
    {
        turnBlock = false;
        blockPass = false;
    }

    private void HideTrophy()
    {
        if (Trophy.instance.activated && Trophy.instance.PokeEndPoint(transform.position))
        {
            Trophy.instance.Hide();
        }
    }
    private void TrophyPopups()
    {
        // Within 0.1 units of a trophy that is not yet activated, the hint is forward when the car
        // is on the trophy's line. Otherwise it is left or right by the sign of the offset
        // difference, e.g. a trophy at 8 and a car at 5 give 3, a right hint.
        if ((Trophy.instance.GetDistance(transform.position) <= 0.1f) && !Trophy.instance.activated)
        {
            if (Trophy.instance.PokeLine(pathOffset))
            {
                GUIController.instance.ShowUpSwipeInfo();
            }
            else
            {
                float pathDistance = Trophy.instance.pathOffset - pathOffset;
                if (pathDistance < 0)
                {
                    GUIController.instance.ShowLeftSwipeInfo();
                }
                else
                {
                    GUIController.instance.ShowRightSwipeInfo();
                }
            }
        }
        else if (Trophy.instance.GetDistance(transform.position) > 15f)
        {
            // Beyond 15 units the trophy's activated flag is reset, so the popup check can prompt
            // again.
            if (Trophy.instance.activated)
            {
                Trophy.instance.activated = false;
            }
        }
        else
        {
            // Between those two distances any hint is hidden.
            GUIController.instance.HideSwipeInfo();
        }
    }

    bool CloseToOpponent()
    {
        if (OpponentsController.Instance.opponents != null && OpponentsController.Instance.opponents.Count > 0)
        {
            var opponent = OpponentsController.Instance.opponents[0];
            var o = opponent.transform.position;
            var d = (o - transform.position).magnitude;
            // The pass triggers when the distance to the opponent falls below that opponent's turn
            // offset.
            if (d < opponent.GetTurnOffset())
            {
                return true;
            }
        }
        return false;
    }

    public void PassOpponent(OpponentController opponent)
    {
        if (!turnBlock)
        {
            // Always passes opponents[0], whatever argument is given.
            CalculatePass(OpponentsController.Instance.opponents[0]);
        }
    }

    public void TurnRight()
    {
        // A running turn is stopped before a new one starts, so only one turn coroutine is active.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        canStopCoroutine = false;
        var distance = Trophy.instance.pathOffset - pathOffset;
        // Turns only when the trophy lies to the right, meaning it has a larger offset; TurnLeft
        // mirrors this for a negative distance.
        if (distance > 0)
        {
            coroutine = StartCoroutine(Turn(distance, true, true));
        }
    }

    public void TurnLeft()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        canStopCoroutine = false;
        var distance = Trophy.instance.pathOffset - pathOffset;
        if (distance < 0)
        {
            coroutine = StartCoroutine(Turn(distance, true, true));
        }
    }
    protected override void ModifyOffset()
    {
    }

    public void TouchDown()
    {
        downPosition = Input.mousePosition;
    }

    public void TouchUp()
    {
        // Swipes count only within 20 units of the trophy.
        if (Trophy.instance.GetDistance(transform.position) < 20f)
        {
            Vector3 upPosition = Input.mousePosition;
            Vector3 swipeDirection = upPosition - downPosition;
            var distance = Trophy.instance.pathOffset - instance.pathOffset;

            // A swipe must span at least a quarter of the screen width, e.g. 270 pixels on a
            // screen 1080 wide, and the trophy must not be activated yet.
            if (swipeDirection.magnitude >= Screen.width * 0.25 && !Trophy.instance.activated)
            {
                swipeDirection.Normalize();

                // After normalizing, a component above 0.7 means the swipe lies within about 45
                // degrees of that axis.
                if (Mathf.Abs(swipeDirection.x) > 0.7f)
                {
                    if (swipeDirection.x > 0.7f && distance > 0)
                    {
                        if (TutorialController.GetStep() == TutorialStep.Turn)
                        {
                        }
                        TurnRight();
                        Trophy.instance.activated = true;
                        AddNitronOnAddTutorial();
                    }
                    else if (swipeDirection.x < -0.7f && distance < 0)
                    {
                        if (TutorialController.GetStep() == TutorialStep.Turn)
                        {
                        }
                        TurnLeft();
                        Trophy.instance.activated = true;
                        AddNitronOnAddTutorial();
                    }
                }

                //swipe forward
                if (Trophy.instance.PokeLine(pathOffset))
                {
                    // A forward swipe needs the car to be on the trophy's line already and a
                    // mostly vertical direction; it activates the trophy without any turn.
                    if (Mathf.Abs(swipeDirection.y) > 0.7f)
                    {
                        if (TutorialController.GetStep() == TutorialStep.Turn)
                        {
                        }
                        Trophy.instance.activated = true;
                        AddNitronOnAddTutorial();
                    }
                }
            }
            // Runs after every release within range, even when the swipe was rejected.
            Trophy.instance.trophyFX.ArrowAll();
        }
    }

    void OnTriggerEnter(Collider other)
    {
    }

    void AddNitronOnAddTutorial()
    {
        // While the ad tutorial status is false, this adds 100 nitro and calls FinishAds.
        if (TutorialController.GetAdTutorialStatus() == false)
        {
            NitroPanel.instance.nitroAmount += 100;
            TutorialController.FinishAds();
        }
    }
}
