/*
 * Moves a marker straight ahead from the player's pose or a given transform, and opponents are
 * spawned at that marker's transform. A reset copies the pose and sets the reference point.
 * MoveSpawner then steps forward in accuracy-sized increments from that point.
 */
using UnityEngine;

public class CarSpawner : MoveObjectController
{
    public static CarSpawner instance;
    private Vector3 oldPosition;
    public float accuracy = 1f;


    void Awake()
    {
        instance = this;
        SetMasks();
    }

    public void ResetPos()
    {
        transform.position = PlayerCarController.instance.transform.position;
        transform.rotation = PlayerCarController.instance.transform.rotation;
        direction = transform.rotation * Vector3.forward;
        oldPosition = transform.position;
    }

    public void ResetPos(Transform pattern)
    {
        transform.position = pattern.position;
        transform.rotation = pattern.rotation;
        direction = transform.rotation * Vector3.forward;
        oldPosition = transform.position;
    }


    /// <summary>
    /// Steps until the distance from the last stop reaches distance, overshooting by less than one
    /// step. With accuracy 1 and distance 10.5 it takes 11 steps and ends 11 units away. At most
    /// 501 steps run, and a zero accuracy becomes 1 so the loop makes progress.
    /// </summary>
    public void MoveSpawner(float distance)
    {
        if (accuracy == 0)
        {
            accuracy = 1;
        }

        int count = 0;
        Vector3 diff = oldPosition - transform.position;
        while (diff.magnitude < distance)
        {
            Move(accuracy);
            diff = oldPosition - transform.position;
            count++;
            if (count > 500)
            {
                break;
            }
        }

        oldPosition = transform.position;
    }









    public OpponentController SpawnCar(Opponent opponent)
    {
        OpponentController opponentController = OpponentsController.Instance.SpawnCar(opponent, transform);
        return opponentController;
    }
}
