namespace ValleLix
{
    /// <summary>
    /// The values of GameManager.gameMode: 0 obstacles, 1 sheets, 2 bosses.
    /// </summary>
    public enum Mode
    {
        Endless,
        Gate,
        Timing,
    }
}
