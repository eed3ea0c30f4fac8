using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsToTheTitleScreenWherePadOneJoinsAndTheDemosGetBuilt()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Until(() => Environment.GetPlayers().GetPlayers().Any(p => !p.IsBot));
            Player one = Environment.GetPlayers().GetPlayers().Single(p => !p.IsBot);
            Assert.Equal(Microsoft.Xna.Framework.PlayerIndex.One, one.GetController().playerIndex);
            Assert.Equal(Gamer.SignedInGamers[0].Gamertag, one.GetGamer().Gamertag);
            Assert.Equal(4, Environment.demoPlayers.GetPlayers().Count);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }
    }
}
