/// <summary>
/// Menu is first, so a new GameManager starts in the menu.
/// </summary>
public enum GameState
{
    Menu,
    Playing,
    Dead,
    gameOver,
    none
}
