// The small parts the screens are built from: transitions, the camera rectangle, menus and the
// message slot, used directly.
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

public class ScreenPartsTests
{
    [Fact]
    public void TransitionsGlideFromWhereTheyAreAndAVectorSetDirectlyStays()
    {
        tfloat f = new tfloat(0f);
        f.GoTo(10f, 1f);
        for (int i = 0; i < 30; i++) f.Update();
        // Thirty updates into a glide toward 10 with length 1, the value is expected to be 5,
        // which is halfway.
        Assert.Equal(5f, f.Value, 3);
        f.GoTo(0f, 1f);                                   // turned back halfway
        f.Update();
        // After turning back, one update keeps the value between 4.8 and 5. The new glide starts
        // from where the value is, not from an end point.
        Assert.InRange(f.Value, 4.8f, 5f);

        tVector2 v = new tVector2(0f, 0f);
        v.GoTo(new Vector2(100f, 50f), 1f);
        v.Update();
        // Setting Value in the middle of a transition ends it. The next Update keeps the set
        // vector, and Transitioning reports false.
        v.Value = new Vector2(7f, 3f);
        v.Update();
        Assert.Equal(new Vector2(7f, 3f), v.Value);
        Assert.False(v.Transitioning());
    }

    [Fact]
    public void ZoomingKeepsTheViewsCentreAndShape()
    {
        ScreenBoundries view = new ScreenBoundries(0, 800, 0, 500);
        // With centre (400, 250) kept, 800x500 times 1.5 gives 1200x750. X = 400 - 600 = -200 and
        // Y = 250 - 375 = -125.
        view.Zoom(1.5f);
        Assert.Equal(new Rectangle(-200, -125, 1200, 750), view.Screen);
        // The height follows the 1.6 aspect ratio: 400 / 1.6 = 250. Around the same centre, that
        // puts the corner at (200, 125).
        view.ForceWidth(400);
        Assert.Equal(new Rectangle(200, 125, 400, 250), view.Screen);
    }

    [Fact]
    public void DeletingAMenuEntryKeepsTheHighlightOnTheSelectedIndex()
    {
        // gameText is static and shared, so it is only created if no earlier test set it.
        if (Environment.gameText == null) Environment.gameText = new GameTextCollection();
        Menu menu = new Menu();
        foreach (Phrase phrase in new[] { Phrase.HostParty, Phrase.JoinParty, Phrase.Options, Phrase.Exit })
            menu.AddMenuEntry(phrase);
        // Index 2 is Options, in the order Host Party, Join Party, Options, Exit.
        menu.ForceHighlighted(2);
        // Removing an entry before the highlight shifts Options to index 1, and the highlight is
        // expected to follow it.
        menu.DeleteMenuEntry(Environment.gameText.Text(Phrase.HostParty));    // before the selected one
        Assert.Same(menu.GetEntries().Single(e => e.Highlighted), menu.GetHighlightedMenuEntry());
        Assert.Equal(Environment.gameText.Text(Phrase.Options), menu.GetHighlightedMenuEntry().Text);
        menu.DeleteMenuEntry(Environment.gameText.Text(Phrase.Options));      // the selected one, not last
        Assert.Same(menu.GetEntries().Single(e => e.Highlighted), menu.GetHighlightedMenuEntry());
    }

    [Fact]
    public void AMessageWithTextHasAMessageAndNoneAfterClear()
    {
        GameMessage message = new GameMessage("Player left");
        Assert.True(message.HasMessage());
        message.Clear();
        Assert.False(message.HasMessage());
    }
}
