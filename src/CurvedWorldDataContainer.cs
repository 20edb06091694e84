/*
 * Draws the time before the first bend, each bend's time and a bend angle per axis from the
 * CurvedWorldSO ranges.
 */
using UnityEngine;

// Random road bends for the Curved World track.
public class CurvedWorldDataContainer : SOContainer<CurvedWorldDataContainer, CurvedWorldSO>
{
    public CurvedWorldDataContainer()
    {
        contentName = "CurvedWorldSO";
    }

    public float InitialTimeRand()
    {
        // The float Random.Range can return either end of the range.
        return Random.Range(data.initialTime.x, data.initialTime.y);
    }

    public float RandTime()
    {
        return Random.Range(data.turnTime.x, data.turnTime.y);
    }

    public Vector2 RotateTrack()
    {
        // Each axis is symmetric around zero; for example, maxBend.x 10 gives a value from -10 to
        // 10.
        return new Vector2(Random.Range(-data.maxBend.x, data.maxBend.x), Random.Range(-data.maxBend.y, data.maxBend.y));
    }
}
