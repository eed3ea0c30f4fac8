/*
 * Checks that cycling the toggled index forward and then back, with no players in the container,
 * keeps the index at zero.
 */
using Xunit;

public class PlayerContainerTests
{
    [Fact]
    public void CyclingTheToggledIndexWithNoPlayersLeavesItAtZero()
    {
        PlayerContainer players = new PlayerContainer(false, false);

        players.CycleToggledIndex(true);
        players.CycleToggledIndex(false);

        Assert.Equal(0, players.ToggledIndex);
    }
}
