/*
 * A short-lived record of a local player who just left, kept by PlayerContainer so that a host
 * packet sent before the leave does not bring that player back. It names either the player
 * itself or, for a pad that never became a player, the local index; HasExpired turns true once
 * the record is older than Lifetime.
 */
using System;

public class RemovedPlayer
{
    private static readonly TimeSpan Lifetime = TimeSpan.FromSeconds(3);
    private readonly DateTime _removedAt = DateTime.Now;

    public Player player;

    public RemovedPlayer(Player p)
    {
        player = p;
        Index = -1;
    }

    public RemovedPlayer(int localIndex)
    {
        Index = localIndex;
    }

    public int Index { get; private set; }

    public bool HasExpired { get { return DateTime.Now - _removedAt > Lifetime; } }
}
