// None means the saved mode has not been read yet.
public enum GameModeEnum
{
    None,
    Normal,
    Farming
}
