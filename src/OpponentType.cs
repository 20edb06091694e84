// Normal, Enemy and Opponent are names of the same plain race opponent.
public enum OpponentType
{
    Normal = 0,
    Boss = 1,
    Enemy = Normal,
    Opponent = Normal
}
