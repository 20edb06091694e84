using UnityEngine;

public class EnvirnomentContainer : BaseSOContainer
{
    private static EnvirnomentContainer instance;

    public static EnvirnomentContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnvirnomentContainer();
            }
            return instance;
        }
    }

    private EnvirnomentSO data;

    public EnvirnomentContainer()
    {
        contentName = "envirnoment";
    }

    public override void Load()
    {
        if (data == null)
        {
            data = Resources.Load<EnvirnomentSO>("ScriptableObjects/EnvirnomentSO");
        }
        init = true;
    }
}
