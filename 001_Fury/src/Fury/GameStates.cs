namespace Fury
{
    /// <summary>
    /// The match's stage: Normal until a game is hosted, Lobby while seats are filled, Playing
    /// once it starts.
    /// </summary>
    public enum GameStates
    {
        Normal,
        Lobby,
        Playing
    }
}
