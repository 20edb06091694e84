using UnityEngine;

public class TestAscendCalculator : MonoBehaviour
{
    public int opponent = 1;
    public int stage = 1;
    public string ascendAmount = string.Empty;

    // Use this for initialization
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Integer division: opponents 0–19 give stage 0, 20–39 give stage 1.
        stage = opponent / 20;
        // Recomputed every frame so changes in the inspector show immediately.
        ascendAmount = AscendManager.CalculateAscendRewardByStages(stage).GetAmount();
    }
}
