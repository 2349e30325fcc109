/// <summary>
/// The game modes' numbers, as the saves, the menu ids and the game scripts use them.
/// </summary>
public enum GamemodesID
{
    GAMEMODE_CAMPAIGN = 0,
    GAMEMODE_VS = 1,
    GAMEMODE_EXPLORATION = 2,
    GAMEMODE_INFINITY = 3
}
