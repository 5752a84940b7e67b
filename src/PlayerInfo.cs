namespace Hearts
{
    /// <summary>
    /// The numbers set the suit order that Card.CompareTo sorts by.
    /// </summary>
    public enum Suit : int
    {
        Clubs = 0,
        Diamonds = 1,
        Spades = 2,
        Hearts = 3
    }

    public enum PlayerSide : int
    {
        /// <summary>
        /// These values run clockwise from the local player's left.
        /// </summary>
        West = 0,
        North = 1,
        East = 2
        // I'm the player on the bottom. There's no enum value for "South".
    }

}
