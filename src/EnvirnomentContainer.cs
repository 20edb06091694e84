/// <summary>
/// Loads the environment asset by its content name and adds no lookups.
/// </summary>
public class EnvirnomentContainer : SOContainer<EnvirnomentContainer, EnvirnomentSO>
{
    public EnvirnomentContainer()
    {
        contentName = "EnvirnomentSO";
    }
}
