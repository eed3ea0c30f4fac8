/*
 * Provides the overlay worlds drawn over gameplay and the computer-player steering for the
 * falling-platforms mode. PauseScreen and CountDownScreen both re-pause the game clock on every
 * Update and fade a black full-screen veil in or out, timed from a tick timestamp. Each marks
 * itself Disposed once its fade-out drops to 0.05. PauseScreen routes each non-puppet player's
 * actions through two menus, only one active at a time: a four-entry action menu and an
 * eleven-entry 0–10 volume picker. FalldownAI picks a horizontal goal for a bot from a
 * per-platform-type table of X coordinates.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Interfaces;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Keyboard = Microsoft.Xna.Framework.Input.Keyboard;

class PauseScreen : GameWorld
{
    float transparency;
    /// <summary>
    /// Tick timestamp taken when the screen opens and reset when the exit begins, so the fade-out
    /// is timed from that moment. It also gates the Pause button.
    /// </summary>
    long initialTime;
	/// <summary>
	/// selectionMenu holds Resume, music volume, sound volume and return-to-title. numbersMenu is
	/// the 0–10 picker, and its highlighted index divided by 10 gives the volume.
	/// </summary>
	Menu selectionMenu, numbersMenu;
	tVector2 pausedOffset;
	tfloat pausedX;
	tfloat pausedRotation;
    public PauseScreen()
        : base(false, 0)
    {
        this.gameTitle = GameTitle.PauseScreen;
        Environment.GetPlayers(false).SharedScreen = true;

		selectionMenu = new Menu(true);
		selectionMenu.AddMenuEntry(Phrase.Resume);
		selectionMenu.AddMenuEntry(Phrase.MusicVolume);
		selectionMenu.AddMenuEntry(Phrase.SoundVolume);
		selectionMenu.AddMenuEntry(Phrase.ReturnToTitleScreen);

		numbersMenu = new Menu(false);
		numbersMenu.AddMenuEntry(Phrase.Number0);
		numbersMenu.AddMenuEntry(Phrase.Number1);
		numbersMenu.AddMenuEntry(Phrase.Number2);
		numbersMenu.AddMenuEntry(Phrase.Number3);
		numbersMenu.AddMenuEntry(Phrase.Number4);
		numbersMenu.AddMenuEntry(Phrase.Number5);
		numbersMenu.AddMenuEntry(Phrase.Number6);
		numbersMenu.AddMenuEntry(Phrase.Number7);
		numbersMenu.AddMenuEntry(Phrase.Number8);
		numbersMenu.AddMenuEntry(Phrase.Number9);
        numbersMenu.AddMenuEntry(Phrase.Number10);
		// Starts highlighted at 10. Opening the picker from a volume entry overwrites this with
		// the current volume times ten.
		numbersMenu.SetHighlighted(10);

		Vector2 stringSize = Drawer.Font.MeasureString(Environment.gameText.Text(Phrase.Paused));
		// The text origin starts at the string's right end, half its height up, then moves to its
		// centre. Meanwhile pausedX goes from -200 to 960 and the rotation goes from a quarter
		// turn to zero.
		pausedOffset = new tVector2(new Vector2(stringSize.X, stringSize.Y / 2f));
		pausedOffset.GoTo(new Vector2(stringSize.X / 2f, stringSize.Y / 2f), 0.50f);

		pausedX = new tfloat(-200f);
		pausedX.GoTo(960, 0.50f);

		pausedRotation = new tfloat(MathHelper.PiOver2);
		pausedRotation.GoTo(0f, 0.50f);

        transparency = 0f;
        initialTime = DateTime.Now.Ticks;
    }

    public override void Update()
    {
        base.Update();

		// Re-paused every frame. In the fade-out branch it is unpaused again right after, so play
		// resumes while the veil fades.
		GameClock.Pause();

		pausedOffset.Update();
		pausedX.Update();
		pausedRotation.Update();

        if (FadingOut)
        {
			GameClock.Unpause();
            // With t = elapsed ticks / 1,000,000 (tenths of a second), this mirrors the fade-in
            // curve: it starts near 2/3 and drops to 0.05 at about t = 7.5, roughly 0.75 s, when
            // the screen disposes itself.
            transparency = (2f / 3) - 1 / (1.5f + 1.5f * (float)Math.Exp(-((DateTime.Now.Ticks - initialTime) / 1000000.0f) + 5));
            if (transparency <= 0.05f)
            {
                Disposed = true;
            }
        }
        else
        {
            // Logistic fade-in 1/(1.5 + 1.5·e^(5−t)): about 0.004 at t = 0, 1/3 at t = 5 (0.5 s),
            // and approaching 2/3.
            transparency = 1 / (1.5f + 1.5f * (float)Math.Exp(-((DateTime.Now.Ticks - initialTime) / 1000000.0f) + 5));
            foreach (Player player in Environment.GetPlayers(false).GetPlayers())
            {
                // Puppet controllers are skipped, so only directly controlled players drive the
                // menus.
                if (!player.GetController().Puppet)
                {
					// Contains returns NaN when an action is absent, so a non-NaN result means it
					// was pressed. From the action menu, GoBack resumes play unless SelectionLeft
					// is also present. From the picker, GoBack returns to the action menu.
					if (!float.IsNaN(player.GetController().Contains(ActionType.GoBack))) {
						if (selectionMenu.Active && float.IsNaN(player.GetController().Contains(ActionType.SelectionLeft))) {
							// The music volume chosen while paused is kept in
							// PauseMusicVolumeBackup and applied to MusicVolume only when leaving
							// the screen.
							Environment.GetAudio().MusicVolume = Environment.GetAudio().PauseMusicVolumeBackup;
							FadingOut = true;
							TransitionPauseToExit();
							initialTime = DateTime.Now.Ticks;
							// break stops later players' input from acting in the same frame once
							// the exit has begun.
							break;
						}
						if (numbersMenu.Active) {
							numbersMenu.Active = false;
							selectionMenu.Active = true;
						}
					}
                    if (!float.IsNaN(player.GetController().Contains(ActionType.Pause)))
                    {
                        // 15,000,000 ticks is 1.5 s, so a Pause press within the first 1.5 s after
                        // opening, or after an exit starts, is ignored.
                        if (initialTime + 15000000 < DateTime.Now.Ticks)
                        {
                            Environment.GetAudio().MusicVolume = Environment.GetAudio().PauseMusicVolumeBackup;
                            FadingOut = true;
							TransitionPauseToExit();
                            initialTime = DateTime.Now.Ticks;
							break;
                        }
                    }
                    // Up and down scroll whichever menu is currently active.
                    if (selectionMenu.Active) {
						if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionUp))) {
							selectionMenu.Scroll(true);
						}
						if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionDown))) {
							selectionMenu.Scroll(false);
						}
					}
					else {
						if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionUp))) {
							numbersMenu.Scroll(true);
						}
						if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionDown))) {
							numbersMenu.Scroll(false);
						}
					}

					// While the picker is open, the highlighted number is written every frame
					// before any confirmation, so index 7 sets 0.7 immediately.
					if (numbersMenu.Active && selectionMenu.GetHighlightedIndex() == 1)
						Environment.GetAudio().PauseMusicVolumeBackup =
							numbersMenu.GetHighlightedIndex() / 10f;
					else if (numbersMenu.Active && selectionMenu.GetHighlightedIndex() == 2)
						Environment.GetAudio().SoundVolume = numbersMenu.GetHighlightedIndex() / 10f;

					if (!float.IsNaN(player.GetController().Contains(ActionType.Select)) || !float.IsNaN(player.GetController().Contains(ActionType.SelectionRight))) {
						if (selectionMenu.Active) {
							// Resume needs a plain Select, with neither SelectionRight nor
							// SelectionLeft present. Return to title only needs SelectionRight to
							// be absent.
							if (selectionMenu.GetHighlightedIndex() == 0 && 
								float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)) &&
								float.IsNaN(player.GetController().Contains(ActionType.SelectionLeft)))
							{
								Environment.GetAudio().MusicVolume = Environment.GetAudio().PauseMusicVolumeBackup;
								FadingOut = true;
								TransitionPauseToExit();
								initialTime = DateTime.Now.Ticks;
								break;
							}
							if (selectionMenu.GetHighlightedIndex() == 3 &&
								float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
							{
								Environment.GetAudio().MusicVolume = Environment.GetAudio().PauseMusicVolumeBackup;
								// The clock is unpaused here because this path never reaches the
								// fade-out branch that would otherwise unpause it.
								GameClock.Unpause();
								Environment.GetGames().GoToTitleScreen();
								break;
							}
							if (selectionMenu.GetHighlightedIndex() == 1) {
								// Opening the picker seeds its highlight from the stored value, so
								// a volume of 0.7 rounds to index 7.
								numbersMenu.Active = true;
								numbersMenu.ForceHighlighted(
									(int)Math.Round(Environment.GetAudio().PauseMusicVolumeBackup * 10));
								selectionMenu.Active = false;
							}
							else if (selectionMenu.GetHighlightedIndex() == 2) {
								numbersMenu.Active = true;
								numbersMenu.ForceHighlighted((int) Math.Round(Environment.GetAudio().SoundVolume * 10));
								selectionMenu.Active = false;
							}
						}
						else if (numbersMenu.Active) {
							// In the picker, Select or SelectionRight stores the value again and
							// hands control back to the action menu.
							if (selectionMenu.GetHighlightedIndex() == 1)
								Environment.GetAudio().PauseMusicVolumeBackup =
									numbersMenu.GetHighlightedIndex() / 10f;
							else if (selectionMenu.GetHighlightedIndex() == 2)
								Environment.GetAudio().SoundVolume = numbersMenu.GetHighlightedIndex() / 10f;

							selectionMenu.Active = true;
							numbersMenu.Active = false;
						}
					}
                }
			}
        }
    }

	/// <summary>
	/// Sends the title off to the right. The origin moves to the string's left end, x heads to
	/// 2120, and the rotation jumps to a full turn before easing to three quarters of a turn.
	/// </summary>
	public void TransitionPauseToExit() {
		Vector2 stringSize = Drawer.Font.MeasureString(Environment.gameText.Text(Phrase.Paused));
		pausedOffset.GoTo(new Vector2(0, stringSize.Y / 2f), 0.50f);

		pausedX.GoTo(2120f, 0.50f);

		pausedRotation.Value = MathHelper.TwoPi;
		pausedRotation.GoTo(MathHelper.Pi * 1.5f, 0.50f);
	}

    public override void Draw()
    {
        base.Draw();

        // A blank texture tinted black, with alpha set to transparency, dims the game behind the
        // menu.
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.Blank), WorldWindow.GetFullScreenRectangle(),
                    null, new Color(0f,0,0,transparency), 0f, Vector2.Zero, SpriteEffects.None, 1f);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.Paused),
			new Vector2(pausedX.Value, 300), new Color(Color.White, transparency), pausedRotation.Value, 
				pausedOffset.Value, new Vector2(0.70f), SpriteEffects.None, 1f);
        // The menu entries from GetHighlightedMenuEntry(-1) and (1) are drawn small and grey at y
        // 840 and 990. The entry from GetHighlightedMenuEntry(0) is drawn larger and white at y
        // 900.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), selectionMenu.GetHighlightedMenuEntry(-1).Text,
                    new Vector2(80, 840), new Color(Color.DarkGray, transparency), 0, Vector2.Zero, Vector2.One * 0.175f, SpriteEffects.None, 1f);
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), selectionMenu.GetHighlightedMenuEntry(0).Text,
                    new Vector2(100, 900), new Color(Color.White, transparency), 0, Vector2.Zero, Vector2.One * 0.25f, SpriteEffects.None, 1f);
		Drawer.DrawString(WorldWindow.GetFullScreenWindow(), selectionMenu.GetHighlightedMenuEntry(1).Text,
					new Vector2(80, 990), new Color(Color.DarkGray, transparency), 0, Vector2.Zero, Vector2.One * 0.175f, SpriteEffects.None, 1f);

		// The picker column, at x 880–900, is drawn only while the picker is active.
		if (numbersMenu.Active) {
			Drawer.DrawString(WorldWindow.GetFullScreenWindow(), numbersMenu.GetHighlightedMenuEntry(-1).Text,
						new Vector2(880, 840), new Color(Color.DarkGray, transparency), 0, Vector2.Zero, Vector2.One * 0.175f, SpriteEffects.None, 1f);
			Drawer.DrawString(WorldWindow.GetFullScreenWindow(), numbersMenu.GetHighlightedMenuEntry(0).Text,
						new Vector2(900, 900), new Color(Color.White, transparency), 0, Vector2.Zero, Vector2.One * 0.25f, SpriteEffects.None, 1f);
			Drawer.DrawString(WorldWindow.GetFullScreenWindow(), numbersMenu.GetHighlightedMenuEntry(1).Text,
						new Vector2(880, 990), new Color(Color.DarkGray, transparency), 0, Vector2.Zero, Vector2.One * 0.175f, SpriteEffects.None, 1f);
		}
    }
}

class CountDownScreen : GameWorld
{
    float transparency;
    long initialTime;
	string display;
	tfloat scale;

    public CountDownScreen()
        : base(false, 0)
    {
        this.gameTitle = GameTitle.CountDownScreen;
        // Starts at the full 2/3 dimming with no fade-in, unlike the pause screen.
        transparency = 2f / 3f;
        initialTime = DateTime.Now.Ticks;
		display = "";
		scale = new tfloat(1.25f);
		GameClock.Pause();
    }

    public override void Update()
    {
        base.Update();

		GameClock.Pause();

		scale.Update();

        if (FadingOut)
        {
            // Uses the same exit curve as the pause screen, timed from the moment Go appears.
            // After about 0.75 s the screen disposes and only then releases the clock.
            transparency = (2f / 3) - 1 / (1.5f + 1.5f * (float)Math.Exp(-((DateTime.Now.Ticks - initialTime) / 1000000.0f) + 5));
            if (transparency <= 0.05f)
            {
                Disposed = true;
				GameClock.Unpause();
            }
        }
        else
        {
            // Elapsed ticks choose the label, at 10,000,000 ticks per second: "3" at first, "2"
            // after 1 s, "1" after 2 s, and Go after 3 s.
            if (DateTime.Now.Ticks - initialTime > 30000000)
            {
				// Comparing against the current label makes the sound and the scale restart happen
				// once per change, not every frame. The scale restarts at 1.25 and is sent toward
				// 0.
				if (!display.Equals(Environment.gameText.Text(Phrase.Go))) {
					Environment.GetAudio().PlaySound(SoundType.CountDownTickLast);
					scale.Value = 1.25f;
					scale.GoTo(0f, 0.9f);
				}
                // Reaching Go switches straight to fading out, and resetting initialTime restarts
                // the timer for the fade.
                FadingOut = true;
                initialTime = DateTime.Now.Ticks;
				display = Environment.gameText.Text(Phrase.Go);
            }
            else if (DateTime.Now.Ticks - initialTime > 20000000)
            {
				if (!display.Equals("1")) {
					Environment.GetAudio().PlaySound(SoundType.CountDownTick);
					scale.Value = 1.25f;
					scale.GoTo(0f, 0.9f);
				}
				display = "1";
            }
            else if (DateTime.Now.Ticks - initialTime > 10000000)
            {
				if (!display.Equals("2")) {
					Environment.GetAudio().PlaySound(SoundType.CountDownTick);
					scale.Value = 1.25f;
					scale.GoTo(0f, 0.9f);
				}
				display = "2";
            }
            else {
				if (!display.Equals("3")) {
					Environment.GetAudio().PlaySound(SoundType.CountDownTick);
					scale.Value = 1.25f;
					scale.GoTo(0f, 0.9f);
				}
				display = "3";
			}
        }
    }

    public override void Draw()
    {
        base.Draw();

        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.Blank), WorldWindow.GetFullScreenRectangle(),
                    null, new Color(0f, 0, 0, transparency), 0f, Vector2.Zero, SpriteEffects.None, 1f);
        // The position comes from Drawer.GetCenter using the current scale, recomputed each frame
        // as the label shrinks.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), display, Drawer.GetCenter(display, scale.Value), 
					new Color(Color.White, transparency), 0, Vector2.Zero, Vector2.One * scale.Value, SpriteEffects.None, 1f);
    }
}

class FalldownAI {
	/// <summary>
	/// Table filled on first use and indexed by platform type. Each entry lists candidate X
	/// coordinates that are compared against the ball's X.
	/// </summary>
	private static List<int[]> _targets;
    public static Microsoft.Xna.Framework.Vector2 GetTarget(Falldown gameWorld, BotPlayer bot) {
		if (bot == null)
			return Microsoft.Xna.Framework.Vector2.Zero;
		bot.SetUpdateLength(1000000);
		if (bot.ball == null)
			return Microsoft.Xna.Framework.Vector2.Zero;
		// With no world, the ball's current position is returned as the target.
		if (gameWorld == null)
			return bot.ball.body.position;
		PlatformContainer nextHighest;
		// Looks up the platform GetNextLowest returns for the ball's Y minus 50. If there is none,
		// the ball's own position is returned.
		nextHighest = gameWorld.Platforms.GetNextLowest(bot.ball.body.position.Y - 50);
		if (nextHighest == null)
			return bot.ball.body.position;
		int[] positions = GetTarget(nextHighest.GetPlatformType());
		int minDistance = int.MaxValue, maxDistance = int.MinValue;
		int minDistanceIndex = -1, maxDistanceIndex = -1;
		// Finds the nearest and farthest candidates in one pass, and the strict comparisons keep
		// the first index on ties. For example, with candidates {0, 1000, 1920} and ball X 1300,
		// the distances are 1300, 300 and 620, so the nearest is 1000 and the farthest is 0.
		for (int i = 0; i < positions.Length; i++) {
			int testDistance = (int)System.Math.Abs(positions[i] - bot.ball.body.position.X);
			if (testDistance < minDistance) {
				minDistance = testDistance;
				minDistanceIndex = i;
			}
			if (testDistance > maxDistance) {
				maxDistance = testDistance;
				maxDistanceIndex = i;
			}
		}
		// Reached only when the candidate array is empty.
		if (minDistanceIndex == -1)
			return bot.ball.body.position;
		// When only bots remain and this is not a demo, every bot except the one whose ball index
		// equals PreferredAI gets a scattered target. One time in ten it is the farthest
		// candidate; otherwise it is a random X from 0 to 1919.
		if (AIManager.OnlyAIRemaining && maxDistanceIndex != -1 && 
			gameWorld.GetBallContainer().GetBalls().IndexOf(bot.ball) != AIManager.PreferredAI && !gameWorld.IsDemo()) {
			if (gameWorld.random.NextDouble() < 0.100)
				return new Vector2(positions[maxDistanceIndex], bot.ball.body.position.Y);
			else
				return new Vector2(gameWorld.random.Next(0, 1920), bot.ball.body.position.Y);
		}
		// Only X is chosen; Y is always the ball's current Y.
		return new Vector2(positions[minDistanceIndex], bot.ball.body.position.Y);
    }

	public static int[] GetTarget(byte platform) {
		if (_targets == null) {
			_targets = new List<int[]>();
			_targets.Add(new int[] { 960 });
			_targets.Add(new int[] { 0, 1000, 1920 });
			_targets.Add(new int[] { 0, 800, 1460, 1920 });
			_targets.Add(new int[] { 0, 1920 });
			_targets.Add(new int[] { 960 });
			_targets.Add(new int[] { 0, 500, 1920 });
			_targets.Add(new int[] { 960 });
			_targets.Add(new int[] { 960 });
			_targets.Add(new int[] { 960 });
			_targets.Add(new int[] { 0, 1000, 1400, 1920 });
			_targets.Add(new int[] { 0, 1100, 1500, 1920 });
			_targets.Add(new int[] { 0, 660, 1060, 1920 });
			_targets.Add(new int[] { 0, 1000, 1920 });
			_targets.Add(new int[] { 0, 700, 1100, 1920 });
			_targets.Add(new int[] { 0, 500, 1230, 1920 });
			_targets.Add(new int[] { 0, 500, 1230, 1920 });
			_targets.Add(new int[] { 380, 1540 });
			_targets.Add(new int[] { 0, 700, 1420, 1920 });
			_targets.Add(new int[] { 0, 700, 1420, 1920 });
			_targets.Add(new int[] { 1920 });
			_targets.Add(new int[] { 1920 });
			_targets.Add(new int[] { 0 });
			_targets.Add(new int[] { 0 });
		}
		// A platform type beyond the 23 entries makes the List indexer throw
		// ArgumentOutOfRangeException.
		return _targets[platform];
	}
}
