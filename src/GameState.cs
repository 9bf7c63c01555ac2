/// <summary>
/// Names seven game phases, from BeforeGame as 0 to Tutorial as 6.
/// </summary>
public enum GameState
{
    BeforeGame,
    InLevel,
    Restart,
    PreLoading,
    Loading,
    PostLoading,
    Tutorial
}
