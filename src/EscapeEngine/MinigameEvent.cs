namespace EscapeEngine
{
    /// <summary>
    /// When a MinigameOperation runs. On start, RunMiniGameFirstTime or RunMiniGameNotFirstTime
    /// runs before RunMiniGame.
    /// </summary>
    public enum MinigameEvent
    {
        RunMiniGame,
        RunMiniGameFirstTime,
        RunMiniGameNotFirstTime,
        LeaveMinigame,
        WinMinigame
    }
}
