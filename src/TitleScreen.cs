/*
 * Runs the title screen, which starts the title music and builds four menus: main, options, an
 * 11-entry numeric picker used for volume, and language. Each frame, controller actions move
 * highlights, switch which menu is active, and tween entry positions and scales so the active menu
 * slides on screen while the others park below it. Draw renders every menu every frame, so a
 * hidden menu is simply one whose entries sit off screen. Choosing host or join sets a load flag
 * that hands off to the party screen once a Gaussian fade reaches halfway. Tweened offsets also
 * slide a credits block and a privilege-error banner in and out.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

class TitleScreen : GameWorld
{
    /// <summary>
    /// Top-level menu. Entry 2 (Options) doubles as the header shown above the options list while
    /// any submenu is open.
    /// </summary>
    private Menu _mainMenu;
    private Menu _optionsMenu;
    private Menu _languageMenu;
    private Menu _numbersMenu;
    /// <summary>
    /// Set by the host or join selections. While it is true, each Update retries leaving the screen
    /// until the fade allows it.
    /// </summary>
    private bool _loadPartyFlag;
    /// <summary>
    /// True only during the first Update, because Update clears it at its end. A host or join
    /// chosen on that first frame therefore skips the fade and leaves at once.
    /// </summary>
    private bool _skipGaussFlag;
    /// <summary>
    /// Y coordinate of the credits block. 1210 keeps it below the visible area and 640 brings it on
    /// screen.
    /// </summary>
    private tfloat _creditsOffset;
    /// <summary>
    /// X coordinate of the error banner. 3000 is its resting spot off the right edge and -4200 is
    /// its exit spot off the left edge, after which Update snaps it back to 3000.
    /// </summary>
    private tfloat _errorOffset;
    /// <summary>
    /// Chooses which privilege message Draw shows in the banner: purchase when true, messaging when
    /// false.
    /// </summary>
    private bool _errorIsBuyError;
    /// <summary>
    /// Deadline in DateTime ticks after which a shown banner slides away. The selection code sets
    /// it to now plus 18,000,000 ticks, which is 1.8 seconds at 100 ns per tick.
    /// </summary>
    private long _errorGoAwayTime;
    /// <summary>
    /// One-frame request from the Credits selection. Update consumes it to slide the credits block
    /// up, then clears it.
    /// </summary>
    private bool _creditsTransition;
    private Animation _hypercube;

    public TitleScreen()
        : base(false, 0)
    {
        // Restarts the song only when something else is playing, so coming back to the title
        // screen from a screen that kept this music does not restart the track.
        if (!Environment.CurrentlyPlayingMusic.Equals("titlescreen"))
        {
            Environment.GetAudio().SongPlay("titlescreen");
            Environment.CurrentlyPlayingMusic = "titlescreen";
        }

        gameTitle = GameTitle.TitleScreen;
        Environment.GetPlayers().SharedScreen = true;
        _loadPartyFlag = false;
        // See _skipGaussFlag: true lets a selection on the very first frame bypass the fade.
        _skipGaussFlag = true;
        _creditsOffset = new tfloat(1210);
        _creditsTransition = false;
        _errorOffset = new tfloat(3000);
        _errorIsBuyError = true;
        // The deadline has already passed, but the banner stays parked because the slide-away
        // check in Update ignores the 3000 resting position.
        _errorGoAwayTime = DateTime.Now.Ticks;
        _hypercube = new Animation(new Vector2(500, 250), 450000L, ImageType.Hypercube, 19);

        #region MainMenu
        // Main entries are centred at x=960 and spaced 70 units apart from y=750. The first entry
        // starts at the larger 0.3 scale because it begins highlighted.
        _mainMenu = new Menu();

        _mainMenu.AddMenuEntry(Phrase.HostParty, new Vector2(960, 750), 0.3f);
        _mainMenu.AddMenuEntry(Phrase.JoinParty, new Vector2(960, 750 + 70), 0.275f);
        _mainMenu.AddMenuEntry(Phrase.Options, new Vector2(960, 750 + 70 * 2), 0.275f);//Menu Items
        _mainMenu.AddMenuEntry(Phrase.Recommend, new Vector2(960, 750 + 70 * 3), 0.275f);
        // In trial mode an Unlock entry takes index 4 and Exit moves to index 5.
        // UpdateMenuTextPositions removes Unlock if trial mode ends while this screen is up, and
        // the selection code checks Exit's index against Guide.IsTrialMode for the same reason.
        if (Guide.IsTrialMode)
        {
            _mainMenu.AddMenuEntry(Phrase.UnlockFullGame, new Vector2(960, 750 + 70 * 4), 0.275f);
        }
        // Exit takes the next 70-unit slot: y=1100 with Unlock present, y=1030 without it.
        _mainMenu.AddMenuEntry(Phrase.Exit, new Vector2(960, Guide.IsTrialMode ? 750 + 70 * 5 : 750 + 70 * 4), 0.275f);
        _mainMenu.ForceHighlighted(0);
        #endregion
        #region OptionsMenu
        // Options entries start parked below the screen at y=1350 and up. They slide to 850 and up
        // when the main Options entry is chosen.
        _optionsMenu = new Menu(false);
        _optionsMenu.AddMenuEntry(Phrase.MusicVolume, new Vector2(960, 1350), 0.275f);
        _optionsMenu.AddMenuEntry(Phrase.SoundVolume, new Vector2(960, 1350 + 70 * 1), 0.275f);//Menu Items
        // The Language entry exists only when gameText is enabled. Its absence shifts Credits from
        // index 3 to 2 and Back from 4 to 3, which is why later code uses "Enabled ? 3 : 2" and
        // "Enabled ? 4 : 3".
        if (Environment.gameText.Enabled) { _optionsMenu.AddMenuEntry(Phrase.Language, new Vector2(960, 1350 + 70 * 2), 0.275f); }
        _optionsMenu.AddMenuEntry(Phrase.Credits, new Vector2(960, 1350 + 70 * 3), 0.275f);
        _optionsMenu.AddMenuEntry(Phrase.Back, new Vector2(960, 1350 + 70 * 4), 0.275f);
        _optionsMenu.ForceHighlighted(0);
        #endregion
        #region NumbersMenu
        // The entry index equals the volume in tenths, so index 7 means 0.7. Entries alternate
        // between x=860 and x=1060, 35 units apart vertically. From index 6 onward the base is
        // 1340 instead of 1320.
        _numbersMenu = new Menu(false);
        _numbersMenu.AddMenuEntry(Phrase.Number0, new Vector2(860, 1320), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number1, new Vector2(1060, 1320 + 35 * 1), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number2, new Vector2(860, 1320 + 35 * 2), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number3, new Vector2(1060, 1320 + 35 * 3), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number4, new Vector2(860, 1320 + 35 * 4), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number5, new Vector2(1060, 1320 + 35 * 5), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number6, new Vector2(860, 1340 + 35 * 6), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number7, new Vector2(1060, 1340 + 35 * 7), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number8, new Vector2(860, 1340 + 35 * 8), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number9, new Vector2(1060, 1340 + 35 * 9), 0.265f);
        _numbersMenu.AddMenuEntry(Phrase.Number10, new Vector2(860, 1340 + 35 * 10), 0.265f);
        // Starts on 10, full volume. The selection code re-highlights the current volume each time
        // this picker opens.
        _numbersMenu.ForceHighlighted(10);
        #endregion
        #region LanguageMenu
        // Selection and scrolling cast the highlighted index straight to the Language enum and
        // back. The entry order here must therefore match that enum's order.
        _languageMenu = new Menu(false);
        _languageMenu.AddMenuEntry(Phrase.English, new Vector2(960, 1410), 0.275f);
        _languageMenu.AddMenuEntry(Phrase.French, new Vector2(960, 1410 + 70 * 1), 0.275f);
        _languageMenu.AddMenuEntry(Phrase.German, new Vector2(960, 1410 + 70 * 2), 0.275f);
        _languageMenu.AddMenuEntry(Phrase.Italian, new Vector2(960, 1410 + 70 * 3), 0.275f);
        _languageMenu.AddMenuEntry(Phrase.Japanese, new Vector2(960, 1410 + 70 * 4), 0.275f);
        _languageMenu.AddMenuEntry(Phrase.Spanish, new Vector2(960, 1410 + 70 * 5), 0.275f);
        _languageMenu.AddMenuEntry(Phrase.Pirate, new Vector2(960, 1410 + 70 * 6), 0.275f);
        _languageMenu.ForceHighlighted(0);
        #endregion

    }

    public override void Update()
    {
        // Frame order matters here. Menus advance their tweens first, then scroll input, then
        // Select/Right, then GoBack/Left, so a press acts against the layout left by the previous
        // step in the same frame.
        _hypercube.Update();
        // Bots are stripped on every frame, so none survive on the title screen.
        Environment.GetPlayers().RemoveAllBots();
        UpdateMenuTextPositions();
        UpdateHighlightedMenuEntry();
        UpdateMenuSelection();
        UpdateMenuGoBack();
        if (_loadPartyFlag)
        {
            // The fade is requested again on every waiting frame. The halfway check below then
            // gates the actual scene switch.
            if (!_skipGaussFlag) { GaussianSmoothing.SetFadeOut(2f); }
            if (GaussianSmoothing.IsHalfway() || _skipGaussFlag)
            {
                // Creating the session, marking this world disposed and then starting the party
                // screen all happen in the same frame the fade condition is met.
                Environment.CreateSession();
                Disposed = true;
                Environment.GetGames().Play(GameTitle.PartyScreen, false, 0);
            }
        }
        // Clears the first-frame bypass regardless of whether loading began.
        _skipGaussFlag = false;
        // Handles the Credits request for one frame only. The else branch below takes over on the
        // following frames unless Credits stays highlighted in the active options menu.
        if (_creditsTransition) { _creditsOffset.GoTo(640, 0.5f); _creditsTransition = false; }
        else if (!_optionsMenu.Active || _optionsMenu.GetHighlightedIndex() != (Environment.gameText.Enabled ? 3 : 2))
        {
            // Credits' entry sitting exactly at y=600 means it was zoomed up as a header and the
            // highlight has since moved off it. The exact comparison succeeds only after its tween
            // finishes, so until then this repeats on later frames. The restore returns the main
            // Options header to y=840 at scale 0.33, the options list to 850 and up, and the
            // numeric picker to its parked layout.
            if (_optionsMenu.Active)
            {
                if (_optionsMenu.GetEntries()[(Environment.gameText.Enabled ? 3 : 2)].Position.Value.Y == 600f)
                {
                    _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 750 + 70 * 2 - 50), 0.5f);
                    _mainMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f);
                    for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                    {
                        _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 850 + 70 * i), 0.5f);
                        _optionsMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    for (int i = 0; i < _numbersMenu.GetEntries().Count; i++)
                    {
                        // Even entries go to x=860 and odd ones to x=1060, 35 apart from 1320.
                        // Index 6 therefore parks at y=1530, without the +20 used in the
                        // constructor.
                        if (i % 2 == 0) { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(860, 1320 + 35 * i), 0.5f); }
                        else { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(1060, 1320 + 35 * i), 0.5f); }
                        _numbersMenu.GetEntries()[i].Scale.GoTo(0.265f, 0.5f);
                    }
                }
            }
            // Retargeted every frame while credits are not being shown, which keeps the block
            // parked at 1210.
            _creditsOffset.GoTo(1210, 0.5f); _creditsTransition = false;
        }
        _creditsOffset.Update();
        _errorOffset.Update();
        // The exit position is matched exactly, so this fires only once the slide-out tween has
        // fully arrived. Both the target and the current value are reset so the banner reappears
        // from the right next time.
        if (_errorOffset.Value == -4200f)
        {
            _errorOffset.GoTo(3000, 0f);
            _errorOffset.Value = 3000f;
        }
        // Starts the slide-out only after the deadline, when no tween is running, and when the
        // banner is not already parked. A banner still sliding in therefore finishes arriving
        // before it leaves.
        if (DateTime.Now.Ticks > _errorGoAwayTime && !_errorOffset.Transitioning() && _errorOffset.Value != 3000f) { _errorOffset.GoTo(-4200, 0.3f); }
    }

    public void CheckForJoiningPlayers()
    {
        // Each of the four pads is polled independently, so several players can be added in the
        // same call.
        if (HasRelevantInputs(PlayerIndex.One)) { CheckAndAddPlayer(PlayerIndex.One); }
        if (HasRelevantInputs(PlayerIndex.Two)) { CheckAndAddPlayer(PlayerIndex.Two); }
        if (HasRelevantInputs(PlayerIndex.Three)) { CheckAndAddPlayer(PlayerIndex.Three); }
        if (HasRelevantInputs(PlayerIndex.Four)) { CheckAndAddPlayer(PlayerIndex.Four); }
    }


    #region Private Methods
    /// <summary>
    /// Returns true only for a connected pad of the standard GamePad type with a face button,
    /// Start, a D-pad direction, or a thumbstick axis past 0.2 held. Other device types and
    /// disconnected pads always return false.
    /// </summary>
    private bool HasRelevantInputs(PlayerIndex index)
    {
        if (GamePad.GetState(index).IsConnected)
        {
            if (GamePad.GetCapabilities(index).GamePadType == GamePadType.GamePad)
            {
                if (GamePad.GetState(index).IsButtonDown(Buttons.Start)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.A)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.B)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.X)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.Y)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.DPadDown)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.DPadUp)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.DPadLeft)) { return true; }
                if (GamePad.GetState(index).IsButtonDown(Buttons.DPadRight)) { return true; }
                // The 0.2 threshold on each stick axis acts as a dead zone, so small drift does
                // not count as input.
                if (Math.Abs(GamePad.GetState(index).ThumbSticks.Left.X) > 0.2) { return true; }
                if (Math.Abs(GamePad.GetState(index).ThumbSticks.Right.X) > 0.2) { return true; }
                if (Math.Abs(GamePad.GetState(index).ThumbSticks.Left.Y) > 0.2) { return true; }
                if (Math.Abs(GamePad.GetState(index).ThumbSticks.Right.Y) > 0.2) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Binds a new local player to the pad and returns true if one was added. It returns false if
    /// the pad already drives a non-puppet controller or if no signed-in gamer can be found.
    /// </summary>
    private bool CheckAndAddPlayer(PlayerIndex playerIndex)
    {
        foreach (Player player in Environment.GetPlayers().GetPlayers())
        {
            // A puppet controller on the same index does not block the add. Only a real controller
            // bound to this pad does.
            if (!player.GetController().Puppet && player.GetController().playerIndex == playerIndex) { return false; }
        }
        // For each local player, this looks for any non-bot player with the same gamertag already
        // on this pad index. The first local player without such a match produces the new player.
        foreach (Player _localPlayer in Environment.GetPlayers().GetPlayers())
        {
            if (_localPlayer.isLocal())
            {
                Boolean _playerExists;
                Gamer _overridingGamer;
                _playerExists = false;
                foreach (Player gamePlayer in Environment.GetPlayers().GetPlayers())
                {
                    // Both sides are checked for IsBot before their gamers' gamertags are read.
                    if (!_localPlayer.IsBot && !gamePlayer.IsBot && _localPlayer.GetGamer().Gamertag.Equals(gamePlayer.GetGamer().Gamertag) && gamePlayer.GetLocalPlayerIndex() == playerIndex)
                    {
                        _playerExists = true;
                        break;
                    }
                }
                if (!_playerExists)
                {
                    _overridingGamer = null;
                    foreach (SignedInGamer _signedInGamer in Gamer.SignedInGamers)
                    {
                        if (_signedInGamer.PlayerIndex == playerIndex)
                        {
                            _overridingGamer = _signedInGamer;
                            break;
                        }
                    }
                    // Prefers the profile signed in on this pad. Without one, it reuses the
                    // matched local player's gamer under the new pad index.
                    Environment.GetPlayers().AddPlayer(_overridingGamer == null ? _localPlayer.GetGamer() : _overridingGamer, true, playerIndex);
                    return true;
                }
            }
        }
        // Reached when there are no local players, or every local player already has a copy on
        // this pad. The pad's own signed-in profile is used if present.
        foreach (SignedInGamer _signedInGamer in Gamer.SignedInGamers)
        {
            if (_signedInGamer.PlayerIndex == playerIndex)
            {
                Environment.GetPlayers().AddPlayer(_signedInGamer, true, playerIndex);
                return true;
            }
        }
        // Last resort: the first non-null signed-in gamer is bound to this pad, even if that
        // profile belongs to another pad.
        foreach (Gamer _signedInGamer in Gamer.SignedInGamers)
        {
            if (_signedInGamer != null)
            {
                Environment.GetPlayers().AddPlayer(_signedInGamer, true, playerIndex);
                return true;
            }
        }
        return false;
    }

    private void UpdateMenuTextPositions()
    {
        // Six entries outside trial mode means Unlock was built but trial mode has since ended.
        // Exit tweens up 70 units and Unlock at index 4 is removed, leaving Exit at index 4 as the
        // non-trial checks expect. Once the count drops to 5, this runs only once.
        if (_mainMenu.GetEntries().Count == 6 && !Guide.IsTrialMode)
        {
            _mainMenu.GetEntries()[5].Position.GoTo(new Vector2(_mainMenu.GetEntries()[5].Position.Value.X, _mainMenu.GetEntries()[5].Position.Value.Y - 70));
            _mainMenu.GetEntries().RemoveAt(4);
        }

        // All four menus update every frame, active or not, so parked menus still finish their
        // slide-out tweens.
        _mainMenu.Update();
        _numbersMenu.Update();
        _optionsMenu.Update();
        _languageMenu.Update();

    }

    private void UpdateMenuGoBack()
    {
        // Contains returns NaN when the action is absent, so a non-NaN value means it was pressed.
        // The first player to press GoBack or Left steps back one level. The method then returns,
        // so simultaneous presses cannot skip two levels in one frame.
        foreach (Player player in Environment.GetPlayers().GetPlayers())
        {
            //Go back or selection left pressed
            if (!float.IsNaN(player.GetController().Contains(ActionType.GoBack)) || !float.IsNaN(player.GetController().Contains(ActionType.SelectionLeft)))
            {
                //Currently at options menu, transition to main menu.
                if (_optionsMenu.Active)
                {
                    // Going back from options to main restores the main list to 750 and up at
                    // normal scale and parks the options below at 1350 and up.
                    for (int i = 0; i < _mainMenu.GetEntries().Count; i++)
                    {
                        _mainMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 750 + 70 * i), 0.5f);
                        _mainMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                    {
                        _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1350 + 70 * i), 0.5f);
                        _optionsMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    _mainMenu.Active = true; _optionsMenu.Active = false;
                    // Resets the options highlight so the next visit starts on Music volume.
                    _optionsMenu.SetHighlighted(0);
                    return;
                }
                    //Currently at volume menu, transition to options menu.
                else if (_numbersMenu.Active)
                {
                    // Going back from the numeric picker uses the same layout restore as
                    // confirming a volume, but does not write the highlighted value. The value is
                    // still live, because UpdateHighlightedMenuEntry already applied it while
                    // scrolling.
                    _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 750 + 70 * 2 - 50), 0.5f);
                    _mainMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f);
                    for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                    {
                        _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 850 + 70 * i), 0.5f);
                        _optionsMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    for (int i = 0; i < _numbersMenu.GetEntries().Count; i++)
                    {
                        if (i % 2 == 0) { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(860, 1320 + 35 * i), 0.5f); }
                        else { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(1060, 1320 + 35 * i), 0.5f); }
                        _numbersMenu.GetEntries()[i].Scale.GoTo(0.265f, 0.5f);
                    }
                    _optionsMenu.Active = true; _numbersMenu.Active = false;
                    return;
                }
                    //Currently at language menu, transition to options menu.
                else if (_languageMenu.Active)
                {
                    // Going back from the language menu restores the options layout and parks the
                    // language list at 1410 and up. The language chosen while scrolling stays in
                    // effect.
                    _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 750 + 70 * 2 - 50), 0.5f);
                    _mainMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f);
                    for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                    {
                        _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 850 + 70 * i), 0.5f);
                        _optionsMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    for (int i = 0; i < _languageMenu.GetEntries().Count; i++)
                    {
                        _languageMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1410 + 70 * i), 0.5f);
                        _languageMenu.GetEntries()[i].Scale.GoTo(0.265f, 0.5f);
                    }
                    _optionsMenu.Active = true; _languageMenu.Active = false;
                    return;
                }
            }
        }
    }

    private void UpdateMenuSelection()
    {
        foreach (Player player in Environment.GetPlayers().GetPlayers())
        {
            // Select or Right both activate the highlighted entry. Host, Join, Exit, Back and
            // confirmations in the picker or language menu ignore Right, so Right only opens
            // things. In this loop, "continue" lets another player's press still act, while
            // "break" ends handling for this frame.
            if (!float.IsNaN(player.GetController().Contains(ActionType.Select)) || !float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
            {
                //Currently at main menu
                if (_mainMenu.Active)
                {
                    if (_mainMenu.GetHighlightedIndex() == 0 && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
                    {
                        // Hosting needs at least one signed-in profile. Without one, this player's
                        // press is skipped and later players are still checked.
                        if (Gamer.SignedInGamers.Count <= 0) { continue; }
                        _loadPartyFlag = true; break;
                    }
                    else if (_mainMenu.GetHighlightedIndex() == 1 && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
                    {
                        if (Gamer.SignedInGamers.Count <= 0) { continue; }
                        // Joining starts the session join first, then uses the same load flag and
                        // fade as hosting.
                        Environment.JoinSession();
                        _loadPartyFlag = true; break;
                    }
                    else if (_mainMenu.GetHighlightedIndex() == 2)
                    {
                        // Opening options makes the main Options entry a header at y=840 (750 +
                        // 140 - 50) and scale 0.33. Every other main entry drops to 1250 + 70i,
                        // for example Host at 1250 and Recommend at 1460. The options list rises
                        // to 850 + 70i.
                        for (int i = 0; i < _mainMenu.GetEntries().Count; i++)
                        {
                            if (i == 2) { _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 750 + 70 * 2 - 50), 0.5f); _mainMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f); }
                            else { _mainMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1250 + 70 * i), 0.5f); }
                        }
                        for (int i = 0; i < _optionsMenu.GetEntries().Count; i++) { _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 850 + 70 * i), 0.5f); }
                        _optionsMenu.Active = true; _mainMenu.Active = false;
                    }
                    else if (_mainMenu.GetHighlightedIndex() == 3)
                    {
                        // Recommend opens the compose-message guide to the player's friends. It
                        // needs a signed-in profile whose gamertag matches this player's, a guide
                        // that is not already visible, and communication privileges that are not
                        // Blocked.
                        bool _composeShown = false;
                        if (Gamer.SignedInGamers != null)
                        {
                            SignedInGamer _overridingGamer = null;
                            foreach (SignedInGamer _signedInGamer in Gamer.SignedInGamers)
                            {
                                if (_signedInGamer.Gamertag.Equals(player.GetGamer().Gamertag))
                                {
                                    _overridingGamer = _signedInGamer;
                                    if (_overridingGamer != null) { break; }
                                }
                            }
                            if (_overridingGamer != null && !Guide.IsVisible)
                            {
                                try
                                {
                                    if (player.GetGamer() != null && player.GetGamer() is SignedInGamer && (player.GetGamer() as SignedInGamer).Privileges != null && (player.GetGamer() as SignedInGamer).Privileges.AllowCommunication != GamerPrivilegeSetting.Blocked)
                                    {
                                        // Uses the friends list of the signed-in profile matched
                                        // by gamertag. The highlight is then moved back to Host.
                                        Guide.ShowComposeMessage(player.GetController().playerIndex, Environment.gameText.Text(Phrase.RecommendGameText), _overridingGamer.GetFriends());
                                        _mainMenu.ForceHighlighted(0);
                                        _composeShown = true;
                                    }
                                }
                                catch { }
                            }
                        }
                        // Any path that did not open the guide, including a caught exception,
                        // shows the messaging banner. The banner slides to an X centring the
                        // message at 0.3 scale and leaves 1.8 seconds later.
                        if (!_composeShown)
                        {
                            _errorOffset.GoTo(Drawer.GetCenter(Environment.gameText.Text(Phrase.MessagePrivlages), 0.3f).X, 0.3f);
                            _errorIsBuyError = false;
                            _errorGoAwayTime = DateTime.Now.Ticks + 18000000;
                        }
                    }
                    else if (_mainMenu.GetHighlightedIndex() == 4 && Guide.IsTrialMode)
                    {
                        // This entry exists only in trial mode, hence the IsTrialMode guard.
                        // _error is set true once the marketplace opens, so the banner below
                        // appears only when it stays false.
                        bool _error = false;
                        if (Gamer.SignedInGamers != null)
                        {
                            SignedInGamer _overridingGamer = null;
                            foreach (SignedInGamer _signedInGamer in Gamer.SignedInGamers)
                            {
                                if (_signedInGamer.Gamertag.Equals(player.GetGamer().Gamertag))
                                {
                                    _overridingGamer = _signedInGamer;
                                    break;
                                }
                            }
                            // The marketplace opens only for a matched signed-in profile with
                            // purchase privileges while the guide is hidden.
                            if (_overridingGamer != null && _overridingGamer.Privileges.AllowPurchaseContent && !Guide.IsVisible)
                            {
                                try
                                {
                                    Guide.ShowMarketplace(player.GetController().playerIndex);
                                    _mainMenu.ForceHighlighted(0);
                                    _error = true;
                                }
                                catch { }
                            }
                        }
                        if (!_error)
                        {
                            _errorOffset.GoTo(Drawer.GetCenter(Environment.gameText.Text(Phrase.BuyPrivlages), 0.3f).X, 0.3f);
                            _errorIsBuyError = true;
                            _errorGoAwayTime = DateTime.Now.Ticks + 18000000;
                        }
                    }
                    else if (_mainMenu.GetHighlightedIndex() == (Guide.IsTrialMode ? 5 : 4) && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
                    {
                        // ExitGame receives true only when the player is a signed-in gamer with
                        // purchase privileges on local index 0. Every other case passes false.
                        if (player.GetGamer() == null || !(player.GetGamer() is SignedInGamer) || (player.GetGamer() as SignedInGamer).Privileges == null
                            || !(player.GetGamer() as SignedInGamer).Privileges.AllowPurchaseContent || player.LocalIndex != 0)
                        {
                            Environment.ExitGame(false, player);
                        }
                        else { Environment.ExitGame(true, player); }
                    }
                }
                    //Currently at options menu
                else if (_optionsMenu.Active)
                {
                    // Back is index 4 with Language present, else 3. It ignores Right, returns the
                    // main list to 750 and up, parks the options, and resets the options
                    // highlight.
                    if (_optionsMenu.GetHighlightedIndex() == (Environment.gameText.Enabled ? 4 : 3))
                    {
                        if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionRight))) { continue; }
                        for (int i = 0; i < _mainMenu.GetEntries().Count; i++) { _mainMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 750 + 70 * i), 0.5f); }
                        for (int i = 0; i < _optionsMenu.GetEntries().Count; i++) { _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1350 + 70 * i), 0.5f); }
                        _optionsMenu.Active = false; _mainMenu.Active = true;
                        _optionsMenu.SetHighlighted(0);
                        break;
                    }
                    else if (_optionsMenu.GetHighlightedIndex() == 0)
                    {
                        // Opening the music picker parks the main Options header at y=1390. Music
                        // volume becomes the header at y=600 and scale 0.33, and the other options
                        // park at 1350 + 70i.
                        _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 1390), 0.5f);
                        _mainMenu.GetEntries()[2].Scale.GoTo(0.275f, 0.5f);
                        for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                        {
                            if (i == 0) { _optionsMenu.GetEntries()[0].Position.GoTo(new Vector2(960, 600), 0.5f); _optionsMenu.GetEntries()[0].Scale.GoTo(0.33f, 0.5f); }
                            else { _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1350 + 70 * i), 0.5f); }
                        }
                        for (int i = 0; i < _numbersMenu.GetEntries().Count; i++)
                        {
                            // The picker rises to 720 + 35i, alternating x between 860 and 1060.
                            // Index 10 ends at y=1070.
                            if (i % 2 == 0) { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(860, 720 + 35 * i), 0.5f); }
                            else { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(1060, 720 + 35 * i), 0.5f); }
                        }
                        _numbersMenu.Active = true;
                        // Highlights the stored volume rounded to tenths, so 0.66 becomes 6.6,
                        // which rounds to entry 7. The options highlight stays on this entry, and
                        // later code reads it to tell whether music or sound is being edited.
                        _numbersMenu.ForceHighlighted((int)Math.Round(Environment.GetAudio().MusicVolume * 10));
                        _optionsMenu.Active = false;
                    }
                    else if (_optionsMenu.GetHighlightedIndex() == 1)
                    {
                        _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 1390), 0.5f);
                        _mainMenu.GetEntries()[2].Scale.GoTo(0.275f, 0.5f);
                        for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                        {
                            if (i == 1) { _optionsMenu.GetEntries()[1].Position.GoTo(new Vector2(960, 600), 0.5f); _optionsMenu.GetEntries()[1].Scale.GoTo(0.33f, 0.5f); }
                            else { _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1350 + 70 * i), 0.5f); }
                        }
                        for (int i = 0; i < _numbersMenu.GetEntries().Count; i++)
                        {
                            if (i % 2 == 0) { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(860, 720 + 35 * i), 0.5f); }
                            else { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(1060, 720 + 35 * i), 0.5f); }
                        }
                        _numbersMenu.Active = true;
                        // Same as the music branch but seeded from SoundVolume. Options index 1
                        // later routes writes to sound.
                        _numbersMenu.ForceHighlighted((int)Math.Round(Environment.GetAudio().SoundVolume * 10));
                        _optionsMenu.Active = false;
                    }
                    else if (_optionsMenu.GetHighlightedIndex() == (Environment.gameText.Enabled ? 3 : 2))
                    {
                        // Credits zooms to the y=600 header spot and raises the one-frame request
                        // that Update uses to slide the credits block up. The options menu stays
                        // active, so moving the highlight away lets Update restore the layout.
                        _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 1390), 0.5f);
                        _mainMenu.GetEntries()[2].Scale.GoTo(0.275f, 0.5f);
                        for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                        {
                            if (i == (Environment.gameText.Enabled ? 3 : 2)) { _optionsMenu.GetEntries()[(Environment.gameText.Enabled ? 3 : 2)].Position.GoTo(new Vector2(960, 600), 0.5f); _optionsMenu.GetEntries()[(Environment.gameText.Enabled ? 3 : 2)].Scale.GoTo(0.33f, 0.5f); }
                            else { _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1350 + 70 * i), 0.5f); }
                        }
                        _creditsTransition = true;
                    }
                    else if (_optionsMenu.GetHighlightedIndex() == 2 && Environment.gameText.Enabled)
                    {
                        _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 1390), 0.5f);
                        _mainMenu.GetEntries()[2].Scale.GoTo(0.275f, 0.5f);
                        for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                        {
                            if (i == 2) { _optionsMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 600), 0.5f); _optionsMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f); }
                            else { _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1350 + 70 * i), 0.5f); }
                        }
                        // The language list rises to 710 + 70i, and the current language is
                        // highlighted by casting the enum to its index.
                        for (int i = 0; i < _languageMenu.GetEntries().Count; i++) { _languageMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 710 + 70 * i), 0.5f); }
                        _languageMenu.Active = true;
                        _languageMenu.ForceHighlighted((int)Environment.gameText.CurrentLanguage);
                        _optionsMenu.Active = false;
                        break;
                    }
                }
                    //Currently at numbers menu:
                else if (_numbersMenu.Active && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
                {
                    // Highlighted index 4 stores 0.4.
                    if (_optionsMenu.GetHighlightedIndex() == 0) { Environment.GetAudio().MusicVolume = _numbersMenu.GetHighlightedIndex() / 10f; }
                    else if (_optionsMenu.GetHighlightedIndex() == 1) { Environment.GetAudio().SoundVolume = _numbersMenu.GetHighlightedIndex() / 10f; }
                    // Restores the options view: header at 840 and scale 0.33, options at 850 and
                    // up, picker parked at 1320 and up.
                    _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 750 + 70 * 2 - 50), 0.5f);
                    _mainMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f);
                    for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                    {
                        _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 850 + 70 * i), 0.5f);
                        _optionsMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    for (int i = 0; i < _numbersMenu.GetEntries().Count; i++)
                    {
                        if (i % 2 == 0) { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(860, 1320 + 35 * i), 0.5f); }
                        else { _numbersMenu.GetEntries()[i].Position.GoTo(new Vector2(1060, 1320 + 35 * i), 0.5f); }
                        _numbersMenu.GetEntries()[i].Scale.GoTo(0.265f, 0.5f);
                    }
                    _optionsMenu.Active = true; _numbersMenu.Active = false;
                    break;
                }
                    //Currently at language menu:
                else if (_languageMenu.Active && float.IsNaN(player.GetController().Contains(ActionType.SelectionRight)))
                {
                    _mainMenu.GetEntries()[2].Position.GoTo(new Vector2(960, 750 + 70 * 2 - 50), 0.5f);
                    _mainMenu.GetEntries()[2].Scale.GoTo(0.33f, 0.5f);
                    for (int i = 0; i < _optionsMenu.GetEntries().Count; i++)
                    {
                        _optionsMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 850 + 70 * i), 0.5f);
                        _optionsMenu.GetEntries()[i].Scale.GoTo(0.275f, 0.5f);
                    }
                    for (int i = 0; i < _languageMenu.GetEntries().Count; i++)
                    {
                        _languageMenu.GetEntries()[i].Position.GoTo(new Vector2(960, 1410 + 70 * i), 0.5f);
                        _languageMenu.GetEntries()[i].Scale.GoTo(0.265f, 0.5f);
                    }
                    _optionsMenu.Active = true; _languageMenu.Active = false;
                    break;
                }
            }
        }
    }

    private void UpdateHighlightedMenuEntry()
    {
        // Scroll input goes to the main menu unless it is inactive, in which case the first active
        // menu among options, picker and language is used. If none is active, the main menu is
        // still scrolled.
        Menu _menu = _mainMenu;
        if (!_mainMenu.Active)
        {
            if (_optionsMenu.Active) { _menu = _optionsMenu; }
            else if (_numbersMenu.Active) { _menu = _numbersMenu; }
            else if (_languageMenu.Active) { _menu = _languageMenu; }
        }
        foreach (Player player in Environment.GetPlayers().GetPlayers())
        {
            // Up and Down are checked separately, so a player with both present in one frame
            // scrolls twice.
            if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionUp)))
            {
                ScrollManager(player, true, _menu);
                // Preview is live: each scroll in the picker immediately sets the volume, so
                // moving to entry 3 plays at 0.3. In the language menu, each scroll switches the
                // language right away.
                if (_numbersMenu.Active && _optionsMenu.GetHighlightedIndex() == 0) { Environment.GetAudio().MusicVolume = _numbersMenu.GetHighlightedIndex() / 10f; }
                else if (_numbersMenu.Active && _optionsMenu.GetHighlightedIndex() == 1) { Environment.GetAudio().SoundVolume = _numbersMenu.GetHighlightedIndex() / 10f; }
                else if (_languageMenu.Active && _optionsMenu.GetHighlightedIndex() == 2) { Environment.gameText.CurrentLanguage = (Language)_languageMenu.GetHighlightedIndex(); }
            }
            if (!float.IsNaN(player.GetController().Contains(ActionType.SelectionDown)))
            {
                ScrollManager(player, false, _menu);
                if (_numbersMenu.Active && _optionsMenu.GetHighlightedIndex() == 0) { Environment.GetAudio().MusicVolume = _numbersMenu.GetHighlightedIndex() / 10f; }
                else if (_numbersMenu.Active && _optionsMenu.GetHighlightedIndex() == 1) { Environment.GetAudio().SoundVolume = _numbersMenu.GetHighlightedIndex() / 10f; }
                else if (_languageMenu.Active && _optionsMenu.GetHighlightedIndex() == 2) { Environment.gameText.CurrentLanguage = (Language)_languageMenu.GetHighlightedIndex(); }
            }
        }
    }

    public void ScrollManager(Player p, bool scrollUp, Menu toScroll)
    {
        // Shrinks the old entry before Scroll changes which one is highlighted, then enlarges the
        // new one over 0.15. In the reverse order, the new entry would be shrunk.
        toScroll.GetHighlightedMenuEntry().Scale.GoTo(0.275f, 0.15f);
        toScroll.Scroll(scrollUp);
        toScroll.GetHighlightedMenuEntry().Scale.GoTo(0.3f, 0.15f);
    }
    #endregion

    public override void Draw()
    {
        // The title texture is drawn first at a fixed position and 1.4 scale, beneath everything
        // else.
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.Title), VectorStatic.V_442_120, null, Color.White, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 1);

        _hypercube.Draw(WorldWindow.GetFullScreenWindow());

        // All four menus are drawn every frame. Parked menus are simply positioned off screen.
        foreach (MenuEntry entry in _mainMenu.GetEntries())
        {
            // A half-size origin makes each entry's position its centre, so scale tweens grow text
            // in place.
            Vector2 origin = Drawer.Font.MeasureString(entry.Text) / 2;
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), entry.Text, entry.Position.Value, entry.Highlighted ? Color.LightGray : Color.DarkGray, 0, origin, new Vector2(entry.Scale.Value), SpriteEffects.None, 1);
        }
        foreach (MenuEntry entry in _optionsMenu.GetEntries())
        {
            Vector2 origin = Drawer.Font.MeasureString(entry.Text) / 2;
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), entry.Text, entry.Position.Value, entry.Highlighted ? Color.LightGray : Color.DarkGray, 0, origin, new Vector2(entry.Scale.Value), SpriteEffects.None, 1);
        }
        foreach (MenuEntry entry in _numbersMenu.GetEntries())
        {
            Vector2 origin = Drawer.Font.MeasureString(entry.Text) / 2;
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), entry.Text, entry.Position.Value, entry.Highlighted ? Color.LightGray : Color.DarkGray, 0, origin, new Vector2(entry.Scale.Value), SpriteEffects.None, 1);
        }
        foreach (MenuEntry entry in _languageMenu.GetEntries())
        {
            Vector2 origin = Drawer.Font.MeasureString(entry.Text) / 2;
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), entry.Text, entry.Position.Value, entry.Highlighted ? Color.LightGray : Color.DarkGray, 0, origin, new Vector2(entry.Scale.Value), SpriteEffects.None, 1);
        }

        // The banner is always drawn at y=550 with its X from _errorOffset. It is visible only
        // while that offset is on screen.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), _errorIsBuyError ? Environment.gameText.Text(Phrase.BuyPrivlages) : Environment.gameText.Text(Phrase.MessagePrivlages), new Vector2(_errorOffset.Value, 550), Color.White, 0, Vector2.Zero, Vector2.One * 0.3f, SpriteEffects.None, 1);

        // The credits block is laid out in three columns at x=330, 645 and 1180, with every Y
        // taken from _creditsOffset so the whole block slides together.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.ProgrammingAndArtBy), new Vector2(330, _creditsOffset.Value), Color.LightGray, 0, Vector2.Zero, Vector2.One * 0.2f, SpriteEffects.None, 1);
        // The centred name pulses between 0.2 and 0.25 scale, since (cos(1.5t) + 1) / 40 ranges
        // from 0 to 0.05.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), "Sam Rivers", new Vector2(465, _creditsOffset.Value + 125), Color.White, 0, (Drawer.Font.MeasureString("Sam Rivers") / 2), (Vector2.One * (0.2f + ((float)(Math.Cos(DateTime.Now.TimeOfDay.TotalSeconds * 1.5) + 1) / 40f))), SpriteEffects.None, 1);
        // The leading newline puts this text one line below the heading drawn at the same Y.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), "\nsam@studio.example", new Vector2(645, _creditsOffset.Value), Color.White, 0, Vector2.Zero, Vector2.One * 0.2f, SpriteEffects.None, 1);
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.SpecialThanks), new Vector2(330, _creditsOffset.Value + 170), Color.LightGray, 0, Vector2.Zero, Vector2.One * 0.2f, SpriteEffects.None, 1);
        // Drawn at the same position as the heading above. The leading newline starts the list on
        // the next line.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), "\nProf. Alan Reed\nProf. Nora Vance\nJamie Holt", new Vector2(330, _creditsOffset.Value + 170), Color.White, 0, Vector2.Zero, Vector2.One * 0.2f, SpriteEffects.None, 1);
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.MusicBy), new Vector2(1180, _creditsOffset.Value), Color.LightGray, 0, Vector2.Zero, Vector2.One * 0.2f, SpriteEffects.None, 1);
        // The music column uses the same technique: a heading, then a newline-prefixed list at the
        // same origin.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), "\nChris Doe\nLee Morgan\nPat Quinn\nRobin Hale\nDana West", new Vector2(1180, _creditsOffset.Value), Color.White, 0, Vector2.Zero, Vector2.One * 0.2f, SpriteEffects.None, 1);

    }
}
