namespace Game.Core
{
    /// <summary>
    /// The pre-run phases, in the order the flow controller runs them.
    /// </summary>
    public enum GamePhase
    {
        SquireSelection,
        Shop,
        Embark
    }
}
