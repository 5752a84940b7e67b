/*
 * Lists the passing directions and the local player's turn as game phases.
 */
namespace Hearts
{
    public enum GamePhase
    {
        PassLeft,
        PassAcross,
        PassRight,
        MyTurn
    }
}
