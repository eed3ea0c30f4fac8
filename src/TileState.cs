/// <summary>
/// Lists the three tile states: counting down, locked and occupied.
/// </summary>
public enum TileState
{
    CountingDown,
    Locked,
    Occupied
}
