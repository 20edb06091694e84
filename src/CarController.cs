/*
 * Drives a car forward along a track and shifts it sideways through a curve-driven Turn coroutine.
 * MoveCarByDeltaTime advances the car, marks the cached player distance stale and calls the
 * ModifyOffset hook that subclasses use to start turns. Turn clamps its shift to the track width.
 * It then updates pathOffset, the parent's heading and the body's roll, pitch and yaw on each
 * frame. The turn, turnBlock and canStopCoroutine flags are shared with subclasses and gate when a
 * turn may start or be stopped.
 */
using UnityEngine;
using System.Collections;
using P31RestKit;
using System;

public class CarController : MoveObjectController
{
    protected Coroutine coroutine;
    /// <summary>
    /// Set by callers when a turn starts and cleared only at the end of Turn, after the optional
    /// timeToNextTurn wait.
    /// </summary>
    protected bool turn;
    protected bool turnBlock;
    /// <summary>
    /// When false, StopMyCoroutine leaves the running Turn alone; only a Turn started with canStop
    /// true sets it back to true.
    /// </summary>
    protected bool canStopCoroutine = true;

    public AnimationCurve slowRollCurve;
    public AnimationCurve slowPitchCurve;
    public AnimationCurve slowYawCurve;
    public AnimationCurve turnCurve;
    public AnimationCurve rotationCurve;
    public float pathOffset;
    public float timeToNextTurn;
    public GameObject carParent;
    public float speed;
    public Transform body;
    public Transform carBody;
    public float rollAngle;
    public float pitchAngle;
    public float yawAngle;
    public float turnSpeed = 1f;
    /// <summary>
    /// Shared by all cars as both the lateral overlap threshold and the dodge step in
    /// CalculatePass.
    /// </summary>
    static float carWidth = 2.5f;
    public PerformanceInfoUIScript gearscoreText;

    #region Distance to player

    protected Transform playerControllerTR;
    bool isDirty
    {
        get { return (updateFrame != Time.renderedFrameCount || moved); }
    }
    /// <summary>
    /// Recomputed at most once per rendered frame unless the car has moved since; the player's
    /// transform is fetched on first use.
    /// </summary>
    public float DistanceToPlayer
    {
        get
        {
            if (isDirty)
            {
                if (playerControllerTR == null)
                {
                    playerControllerTR = PlayerCarController.instance.transform;
                }
                
                _distanceToPlayer = Vector3.Distance(transform.position, playerControllerTR.position);
                updateFrame = Time.renderedFrameCount;
                moved = false;
            }
            
            return _distanceToPlayer;
        }
    }
    bool moved = false;
    int updateFrame = 0;
    float _distanceToPlayer = 0;

    #endregion
    // Use this for initialization.
    void Start()
    {
        SetMasks();
    }

    protected void MoveCarByDeltaTime()
    {
        Move(speed *MIVEFEN.TimeSmoother.instance.SmoothDeltaTime());
        moved = true;
        ModifyOffset();
    }

    protected virtual void ModifyOffset()
    {

    }

    /// <summary>
    /// Dodges only when the opponent is less than carWidth away sideways. In mid-track the car
    /// steps carWidth away on its own side; near an edge it heads inward far enough to clear.
    /// Example with max offset 10: opponent at 5 and self at 4 gives margin -2.5; opponent at 1 and
    /// self at 2 gives 2.5 + 1 = 3.5.
    /// </summary>
    protected void CalculatePass(CarController opponent)
    {
        StopMyCoroutine();

        float oOffset = opponent.pathOffset;
        float diff = oOffset - pathOffset;
        float diffAbs = Mathf.Abs(diff);
        float margin = 0;

        if (diffAbs < carWidth)
        {
            if (oOffset > carWidth && oOffset < TrackController.instance.GetMaxOffset() - carWidth)
            {
                if (pathOffset < oOffset)
                {
                    margin = -carWidth;
                }
                else
                {
                    margin = carWidth;
                }
            }
            else
            {
                if (oOffset <= carWidth)
                {
                    margin = carWidth + diffAbs;
                }
                else
                {
                    margin = -carWidth - diffAbs;
                }
            }

            turnBlock = true;
            coroutine = StartCoroutine(Turn(margin));
        }
    }
    /// <summary>
    /// Keeps pathOffset + margin within 0 and the maximum offset. Example with max 10: offset 2
    /// with margin -5 gives -2 (ends at 0); offset 8 with margin 5 gives 2 (ends at 10).
    /// </summary>
    private float ClampMargin(float margin)
    {
        float mustOffset = pathOffset + margin;
        if (mustOffset < 0)
        {
            margin -= mustOffset;
        }
        else if (mustOffset > TrackController.instance.GetMaxOffset())
        {
            mustOffset -= TrackController.instance.GetMaxOffset();
            margin -= mustOffset;
        }
        return margin;
    }

    /// <summary>
    /// m moves toward ±marginAbs at turnSpeed per second. pathOffset is the starting offset plus
    /// margin scaled by turnCurve, and the curve is sampled before m advances on that frame.
    /// </summary>
    private void CalculatePathOffset(ref float m, float margin, float marginAbs, float maxOffset, float norm, float oldPathOffset)
    {
        float turnMltiplier = turnCurve.Evaluate(Mathf.Abs(m) / marginAbs);
        float deltaTimeMargin = turnSpeed * Time.smoothDeltaTime * norm;
        m += deltaTimeMargin;
        pathOffset = oldPathOffset + margin * turnMltiplier;
        pathOffset = Mathf.Clamp(pathOffset, 0, maxOffset);
        if (carParent != null)
        {
            carParent.transform.localPosition = Vector3.right * pathOffset;
        }
    }
    private void CalculateRotation(float m, float margin, float marginAbs)
    {
        float rotationMltiplier = rotationCurve.Evaluate(Mathf.Abs(m) / marginAbs);
        Vector3 direction = Vector3.forward * GameController.Instance.carsSpeed + Vector3.right * margin * rotationMltiplier;
        direction.Normalize();
        // Normalize turns a tiny or zero vector into zero, so this keeps LookRotation from
        // receiving a zero direction.
        if (direction == Vector3.zero)
            direction = transform.forward;


        if (carParent != null)
        {
            carParent.transform.localRotation = Quaternion.LookRotation(direction);
        }
    }

    /// <summary>
    /// Roll ignores norm and keeps its sign in both directions, while pitch and yaw flip with the
    /// turn direction.
    /// </summary>
    private void CalculateBodyRotation(float m, float marginAbs, float norm)
    {
        float curveStep = Mathf.Abs(m) / marginAbs;
        float yawCurveMultiplier = slowYawCurve.Evaluate(curveStep);
        float rollCurveMultiplier = slowRollCurve.Evaluate(curveStep);
        float pitchCurveMultiplier = slowPitchCurve.Evaluate(curveStep);


        if (body != null)
        {
            Quaternion rh = body.localRotation;
            Quaternion ch = carBody.localRotation;
            float roll = rollCurveMultiplier * rollAngle;
            float pitch = pitchCurveMultiplier * pitchAngle * norm;
            float yaw = yawCurveMultiplier * yawAngle * norm;
            rh.eulerAngles = new Vector3(roll, 0, pitch);
            ch.eulerAngles = new Vector3(0, yaw, 0);

            body.localRotation = rh;
            carBody.localRotation = ch;
        }
    }
    /// <summary>
    /// Lasts about marginAbs / turnSpeed seconds, so margin 5 at turnSpeed 1 takes roughly five
    /// seconds. wait adds a timeToNextTurn pause before turn clears, and canStop decides whether
    /// canStopCoroutine is restored at the end.
    /// </summary>
    protected IEnumerator Turn(float margin, bool wait = true, bool canStop = true)
    {
        margin = ClampMargin(margin);

        float m = 0;
        float maxOffset = TrackController.instance.GetMaxOffset();
        // A zero margin skips the motion and the division that yields norm, the ±1 turn direction.
        if (margin != 0)
        {
            float norm = margin / Mathf.Abs(margin);
            float marginAbs = Mathf.Abs(margin);
            float oldPathOffset = pathOffset;


            while (Mathf.Abs(m) < marginAbs)
            {
                CalculatePathOffset(ref m, margin, marginAbs, maxOffset, norm, oldPathOffset);
                CalculateRotation(m, margin, marginAbs);
                CalculateBodyRotation(m, marginAbs, norm);

                yield return null;
            }
        }

        // Cleared before the wait, so trigger handling in subclasses resumes during the pause.
        turnBlock = false;

        if (wait)
        {
            yield return new WaitForSeconds(timeToNextTurn);
        }

        turn = false;

        if (canStop)
        {
            canStopCoroutine = true;
        }
    }

    /// <summary>
    /// Leaves turn and turnBlock as they are, so callers set the flags they need.
    /// </summary>
    protected void StopMyCoroutine()
    {
        if (coroutine != null && canStopCoroutine)
        {
            StopCoroutine(coroutine);
        }
    }
}
