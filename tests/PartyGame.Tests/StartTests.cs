/*
 * Runs the whole game through GameRun scripts that yield steps between checks. In the first test,
 * a Z tap should join pad One's player under the first signed-in gamertag, build four demo players
 * and start music. In the second, the content root points at a missing folder, and texture loading
 * is expected to end with a ContentLoadException.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Content;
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
            // Z is pad One's A button.
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Until(() => Environment.GetPlayers().GetPlayers().Any(p => !p.IsBot));
            Player one = Environment.GetPlayers().GetPlayers().Single(p => !p.IsBot);
            Assert.Equal(Microsoft.Xna.Framework.PlayerIndex.One, one.GetController().playerIndex);
            Assert.Equal(Gamer.SignedInGamers[0].Gamertag, one.GetGamer().Gamertag);
            Assert.Equal(4, Environment.demoPlayers.GetPlayers().Count);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }
    }

    [Fact]
    public void LoadingTheTexturesStopsWithTheErrorOfAMissingOne()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            // Lets the game run one step before its content manager is read.
            yield return null;
            FieldInfo field = typeof(Environment).GetField("content", BindingFlags.NonPublic | BindingFlags.Static);
            ContentManager content = (ContentManager)field.GetValue(null);
            // Keeps the same services but roots lookups in a Missing subfolder, so texture loads
            // are expected to fail.
            field.SetValue(null, new ContentManager(content.ServiceProvider, Path.Combine(content.RootDirectory, "Missing")));
            // Runs the load off the script's thread, so a hang shows up as a timeout instead of
            // blocking.
            Task load = Task.Run(TextureStatic.Load);
            bool ended;
            try
            {
                ended = ((IAsyncResult)load).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10));
            }
            finally
            {
                // Restored even if the wait throws, so later tests load from the real root.
                field.SetValue(null, content);
            }
            Assert.True(ended, "the load still runs");
            // The task wraps the failure in an AggregateException, so the load's own error is its
            // InnerException.
            Assert.IsType<ContentLoadException>(load.Exception.InnerException);
        }
    }
}
