using UnityEngine;

public class TestStagesManager : MonoBehaviour
{
    public Stage currentStage;
    public int StageID;
    public Stage stage;

    // Use this for initialization
    void Start ()
    {
        StagesManager.Init();
        currentStage = StagesManager.LoadCurrentStage();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Reloads every frame so StageID can be changed live in the inspector.
        UpdateStage();
    }

    public void UpdateStage()
    {
        // Loads the stage with the id set in the inspector.
        stage = StagesManager.LoadStage(StageID);
    }
}
