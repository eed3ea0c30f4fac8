/*
 * Runs the lobby where players gather, mark themselves ready, pick a queued game and its option,
 * and add or remove bots before a game is launched. Each Update resets screen flags, adds a first
 * bot to a lone human host after a delay, then runs the name slides, per-player input, gamepad
 * joins, tip rotation and the start check in that order. The _switching flag links the steps: once
 * StartGame begins its fade, input and joining are ignored until the fade is halfway and the game
 * is played. Draw reads the same tweened offsets and button scales to place player rows, pulsing
 * button prompts, the demo preview and sliding bottom text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// Lobby screen built on GameWorld; the base is constructed with false and 0, and gameTitle is set
/// to PartyScreen in the constructor.
/// </summary>
public class PartyScreen : GameWorld
{
    //Datum
    private GameTitle _queuedGame;
    /// <summary>
    /// When false, hosts cannot change the queued game with the selection directions.
    /// </summary>
    private bool _canChange;
    /// <summary>
    /// Set once StartGame begins its fade-out to the game; while true, input handling, joining and
    /// queued-game changes are skipped.
    /// </summary>
    private bool _switching;
    /// <summary>
    /// Requests a return to the title screen; it can also be set from outside through the Kill
    /// property.
    /// </summary>
    private bool _kill;
    /// <summary>
    /// Latches the exit once _kill is seen, so the fade keeps running after _kill is cleared at the
    /// halfway point.
    /// </summary>
    private bool _clientKillOverwrite;
    /// <summary>
    /// One horizontal slide offset per player row; 0 is on screen and -1350 slides a row out to the
    /// left.
    /// </summary>
    private tfloat[] _nameOffsets;
    /// <summary>
    /// Pulse scales for the twelve on-screen prompts: 0 ready, 1 exit, 2 color, 3 add bot, 4 join,
    /// 5 remove, 6 and 7 left and right queue arrows, 8 and 9 option down and up, 10 and 11 the
    /// bumpers.
    /// </summary>
    private tfloat[] _buttonScales;
    /// <summary>
    /// X position of the two-player requirement text; 173 shows it and -1200 hides it.
    /// </summary>
    private tfloat _playerCountOffset;
    /// <summary>
    /// Y positions of the trial messages, the tip line and the buy message; -50 is the hidden
    /// position, and 30 is the visible one.
    /// </summary>
    private tfloat _sorryTrialOffset;
    private tfloat _buyGameOffset;
    private tfloat _tipOffset;
    /// <summary>
    /// Index into the 44 tips, 0 to 43, mapped by GetCurrentTip.
    /// </summary>
    private int _currentTip;
    /// <summary>
    /// True while the trial block message is showing, so the code knows to restore the tip once the
    /// block ends.
    /// </summary>
    private bool _sorryTrialFlag;
    /// <summary>
    /// DateTime tick count at which UpdateTipOffset next hides or shows the tip.
    /// </summary>
    private long _tipSwitchTime;
    /// <summary>
    /// True when the next tip switch should hide the current tip; false when it should show a new
    /// one.
    /// </summary>
    private bool _tipSwitching;
    /// <summary>
    /// Player count seen on the previous CheckForJoiningPlayers call; a change clears everyone's
    /// ready state.
    /// </summary>
    private int _prevPlayerCount;
    /// <summary>
    /// GameClock time after which the single automatic bot may be added.
    /// </summary>
    private long _addBotTime;
    private bool _hasAddedFirstBot;

    //! Available Data Functions
    public PartyScreen(GameTitle queuedGame, bool canChange)
        : base(false, 0)
    {
        //Base Stuff
        gameTitle = GameTitle.PartyScreen;
        // Only starts the title song when it is not already playing, so coming back to the lobby
        // does not restart the music.
        if (!Environment.CurrentlyPlayingMusic.Equals("titlescreen"))
        {
            Environment.GetAudio().SongPlay("titlescreen");
            Environment.CurrentlyPlayingMusic = "titlescreen";
        }
        Environment.InDemo = true;
        // Update sets this back to false on its first call.
        Environment.GetPlayers(false).SharedScreen = true;

        //Attributes Reset
        _queuedGame = queuedGame;
        _canChange = canChange;
        _switching = false;
        _kill = false;
        _clientKillOverwrite = false;
        // Four rows, matching the at most four player rows that Draw renders; each starts at -1200
        // so rows slide in from the left.
        _nameOffsets = new tfloat[4];
        for (int i = 0; i < _nameOffsets.Length; i++)
        {
            _nameOffsets[i] = new tfloat(-1200);
        }
        // Every prompt starts at full scale 1; pressing a button sets its entry to 0.5 and tweens
        // it back to 1.
        _buttonScales = new tfloat[12];
        for (int i = 0; i < _buttonScales.Length; i++)
        {
            _buttonScales[i] = new tfloat(1);
        }
        _playerCountOffset = new tfloat(-1200);
        // The trial texts start hidden at -50.
        _sorryTrialOffset = new tfloat(-50);
        _buyGameOffset = new tfloat(-50);
        _sorryTrialFlag = false;

        //Make the Party Screen work
        Environment.GetPlayers(false).SetAllNotReady();
        Environment.SetCurrentDemo(queuedGame);
        Environment.ResetCurrentDemo(false);
        Environment.GetPlayers(false).ToggledIndex = 0;

        // The automatic bot is considered 18000000 GameClock units after construction; see the
        // first-bot check in Update.
        _addBotTime = GameClock.Now + 18000000;
        _hasAddedFirstBot = false;

        packet = new PartyScreenPacket(this);
        // -1 can never equal a real player count, so the first CheckForJoiningPlayers call always
        // clears ready flags.
        _prevPlayerCount = -1;

        // The first tip is visible at Y 30; the first switch comes 120000000 ticks, or 12 seconds,
        // later.
        _tipOffset = new tfloat(30);
        _tipSwitching = true;
        _tipSwitchTime = DateTime.Now.Ticks + 120000000;
        // Next(44) returns 0 to 43, covering every tip index.
        _currentTip = random.Next(44);
    }

    public GameTitle QueuedGame { get { return _queuedGame; } set { _queuedGame = value; } }
    public bool CanChange { get { return _canChange; } set { _canChange = value; } }
    public bool Switching { get { return _switching; } set { _switching = value; } }
    public bool Kill { get { return _kill; } set { _kill = value; } }
    
    public override void Update()
    {
        // Cleared on every update; the constructor's true value only lasts until the first Update.
        Environment.GetPlayers(false).SharedScreen = false;
        Environment.InDemo = true;
        // An empty lobby exits to the title screen through the _kill path below.
        if (Environment.GetPlayers(false).GetPlayers().Count == 0)
        {
            _kill = true;
        }

        // Runs once: _hasAddedFirstBot is set before the checks, so the bot is offered only at the
        // first update after the deadline even if the conditions fail then.
        if (!_hasAddedFirstBot && GameClock.Now > _addBotTime)
        {
            _hasAddedFirstBot = true;
            // Only the host, or an offline game, may add players.
            if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
            {
                // The bot is added only when exactly one human sits alone in a non-shared session,
                // giving a solo player an opponent.
                if (!Environment.IsNetworkedShared() && Environment.GetPlayers(false).GetPlayers().Count == 1 && !Environment.GetPlayers(false).GetPlayers()[0].IsBot)
                {
                    Environment.GetPlayers(false).AddBot();
                }
            }
        }

        // Name slides run before UpdateTipOffset, so a tip reset made when the trial block ends
        // takes effect in the same update.
        UpdateNameOffsets();
        UpdateSelections();
        CheckForJoiningPlayers();
        UpdateTipOffset();
        StartGame();

        // Once _kill is seen the exit is latched: the fade is requested every update until it is
        // halfway, then the title screen is loaded.
        if (_kill || _clientKillOverwrite)
        {
            _clientKillOverwrite = true;
            GaussianSmoothing.SetFadeOut(2);
            if (GaussianSmoothing.IsHalfway())
            {
                Environment.GetGames().GoToTitleScreen();
                Environment.InDemo = false;
                _kill = false;
            }
        }

        // Recreates a network session whenever none exists, unless the screen is fading out.
        if (Environment.GetNetworkSession() == null && !FadingOut)
        {
            Environment.CreateSession();
        }

        Environment.GetPlayers(false).ManageToggledIndex();
    }

    /// <summary>
    /// Alternates the tip line between shown and hidden using DateTime ticks (100 ns each). Shown
    /// tips stay 100000000 ticks, 10 s; the hidden gap is 5000000 ticks, 0.5 s, or 10.5 s in trial
    /// mode, when the buy message fills the gap. Example, non-trial: tip shown at t, hidden at t+10
    /// s, a new tip is shown at t+10.5 s.
    /// </summary>
    private void UpdateTipOffset()
    {
        DateTime now = DateTime.Now;
        if (now.Ticks > _tipSwitchTime)
        {
            if (_tipSwitching)
            {
                // Hide phase: the next switch is the show phase.
                _tipSwitchTime = DateTime.Now.Ticks + 5000000 + (Guide.IsTrialMode ? 100000000 : 0);
                _tipSwitching = false;
                _tipOffset.GoTo(-50, 0.3f);
                // The buy message only appears while the trial block message is fully hidden at
                // -50, so the two never share the line.
                if (Guide.IsTrialMode && _sorryTrialOffset.Value == -50)
                {
                    _buyGameOffset.GoTo(30, 0.3f);
                }
            }
            else
            {
                // Show phase: the tip returns at Y 30 and the buy message leaves.
                _tipSwitchTime = DateTime.Now.Ticks + 100000000;
                _tipSwitching = true;
                _tipOffset.GoTo(30, 0.3f);
                if (Guide.IsTrialMode)
                {
                    _buyGameOffset.GoTo(-50, 0.3f);
                }

                int prev = _currentTip;
                // Next(43) yields 0 to 42; a repeat of the previous index is bumped by one, so
                // consecutive tips always differ and index 43 is reached only by that bump.
                // Example: previous 42, draw 42, result 43.
                _currentTip = random.Next(43);
                if (_currentTip == prev)
                {
                    _currentTip++;
                }
            }
        }
        // While the trial block message is visible or moving in, the tip is held hidden every
        // update.
        if (Guide.IsTrialMode && _sorryTrialOffset.Value > -50 && _sorryTrialOffset.GetTarget() != -50)
        {
            _tipOffset.GoTo(-50, 0.3f);
        }
        _tipOffset.Update();
    }

    /// <summary>
    /// Maps _currentTip 0 to 43 onto Tip1 to Tip44; any other value falls back to Tip1.
    /// </summary>
    private Phrase GetCurrentTip()
    {
        switch (_currentTip)
        {
            case 0:
                return Phrase.Tip1;
            case 1:
                return Phrase.Tip2;
            case 2:
                return Phrase.Tip3;
            case 3:
                return Phrase.Tip4;
            case 4:
                return Phrase.Tip5;
            case 5:
                return Phrase.Tip6;
            case 6:
                return Phrase.Tip7;
            case 7:
                return Phrase.Tip8;
            case 8:
                return Phrase.Tip9;
            case 9:
                return Phrase.Tip10;
            case 10:
                return Phrase.Tip11;
            case 11:
                return Phrase.Tip12;
            case 12:
                return Phrase.Tip13;
            case 13:
                return Phrase.Tip14;
            case 14:
                return Phrase.Tip15;
            case 15:
                return Phrase.Tip16;
            case 16:
                return Phrase.Tip17;
            case 17:
                return Phrase.Tip18;
            case 18:
                return Phrase.Tip19;
            case 19:
                return Phrase.Tip20;
            case 20:
                return Phrase.Tip21;
            case 21:
                return Phrase.Tip22;
            case 22:
                return Phrase.Tip23;
            case 23:
                return Phrase.Tip24;
            case 24:
                return Phrase.Tip25;
            case 25:
                return Phrase.Tip26;
            case 26:
                return Phrase.Tip27;
            case 27:
                return Phrase.Tip28;
            case 28:
                return Phrase.Tip29;
            case 29:
                return Phrase.Tip30;
            case 30:
                return Phrase.Tip31;
            case 31:
                return Phrase.Tip32;
            case 32:
                return Phrase.Tip33;
            case 33:
                return Phrase.Tip34;
            case 34:
                return Phrase.Tip35;
            case 35:
                return Phrase.Tip36;
            case 36:
                return Phrase.Tip37;
            case 37:
                return Phrase.Tip38;
            case 38:
                return Phrase.Tip39;
            case 39:
                return Phrase.Tip40;
            case 40:
                return Phrase.Tip41;
            case 41:
                return Phrase.Tip42;
            case 42:
                return Phrase.Tip43;
            case 43:
                return Phrase.Tip44;
        }
        return Phrase.Tip1;
    }

    /// <summary>
    /// Advances all row, button and text tweens, and retargets them from the current lobby state. A
    /// target is only set when that tween is not already moving, so a slide in progress is never
    /// reversed midway.
    /// </summary>
    private void UpdateNameOffsets()
    {
        for (int i = 0; i < _nameOffsets.Length; i++)
        {
            _nameOffsets[i].Update();
        }
        for (int i = 0; i < _nameOffsets.Length; i++)
        {
            // Empty rows slide out to -1350 and occupied rows slide in to 0.
            if (Environment.GetPlayers(false).GetPlayers().Count <= i && !_nameOffsets[i].Transitioning())
            {
                _nameOffsets[i].GoTo(-1350);
            }
            if (Environment.GetPlayers(false).GetPlayers().Count > i && !_nameOffsets[i].Transitioning())
            {
                _nameOffsets[i].GoTo(0);
            }
        }
        for (int i = 0; i < _buttonScales.Length; i++)
        {
            _buttonScales[i].Update();
        }
        if (!_playerCountOffset.Transitioning())
        {
            // The requirement text shows for fewer than two players unless Labyrinth is queued,
            // matching StartGame, which lets Labyrinth start with one player.
            if (Environment.GetPlayers(false).GetPlayers().Count < 2 && _queuedGame != GameTitle.Labyrinth)
                _playerCountOffset.GoTo(173f);
            else
                _playerCountOffset.GoTo(-1200);
        }
        _playerCountOffset.Update();

        if (!_sorryTrialOffset.Transitioning())
        {
            // In trial mode, Gravitation and Labyrinth cannot be started. Once everyone is ready
            // for one of them, the block message replaces the buy message, and tip switching is
            // frozen with long.MaxValue.
            if (Guide.IsTrialMode && (_queuedGame == GameTitle.Gravitation || _queuedGame == GameTitle.Labyrinth) && Environment.GetPlayers(false).AllReady())
            {
                _sorryTrialOffset.GoTo(30, 0.3f);
                _buyGameOffset.GoTo(-50, 0.3f);
                _tipSwitchTime = long.MaxValue;
                _sorryTrialFlag = true;
            }
            else if (_sorryTrialFlag)
            {
                // Leaving the blocked state: _tipSwitchTime 0 forces an immediate switch, and
                // _tipSwitching false makes that switch the show branch, which picks a new tip.
                // The tip is placed at -30 so it slides from there down to 30.
                _sorryTrialOffset.GoTo(-50, 0.3f);
                _tipSwitchTime = 0;
                _tipSwitching = false;
                _sorryTrialFlag = false;
                _tipOffset.Value = -30;
                _tipOffset.GoTo(30, 0.3f);
            }
        }
        _sorryTrialOffset.Update();
        _buyGameOffset.Update();
    }

    /// <summary>
    /// Host or offline only. Begins the move into the queued game once the start rules hold, and
    /// finishes it when the fade is halfway.
    /// </summary>
    private void StartGame()
    {
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            if (Environment.GetCurrentDemo() != null)
            {
                // Start rules: everyone ready, at least one player, no switch already running, not
                // a trial-blocked game, and two or more players unless Labyrinth is queued.
                if (Environment.GetPlayers(false).AllReady() && Environment.GetPlayers(false).GetPlayers().Count > 0 && !_switching
                    && (!Guide.IsTrialMode || (_queuedGame != GameTitle.Gravitation && _queuedGame != GameTitle.Labyrinth))
                    && (Environment.GetPlayers(false).GetPlayers().Count > 1 || _queuedGame == GameTitle.Labyrinth))
                {
                    // The current music volume is saved before the song fades to 0 over 1.25 s,
                    // and restored after the game is launched.
                    Environment.GetAudio().PauseMusicVolumeBackup = Environment.GetAudio().MusicVolume;
                    Environment.GetAudio().FadeSong(0, new TimeSpan(0, 0, 0, 1, 250));
                    GaussianSmoothing.SetFadeOut(3);
                    // Setting _switching here stops UpdateSelections and CheckForJoiningPlayers
                    // from changing players during the fade.
                    _switching = true;
                }

                if (_switching && GaussianSmoothing.IsHalfway())
                {
                    Environment.InDemo = false;
                    Environment.GetAudio().MusicVolume = Environment.GetAudio().PauseMusicVolumeBackup;
                    // The screen is marked disposed before the queued game is played with the
                    // option chosen in the demo.
                    Disposed = true;
                    Environment.GetGames().Play(_queuedGame, false, Environment.GetCurrentDemo().OptionsIndex);

                    // ToggleReady flips the ready state; because input was blocked during the
                    // fade, this takes the players who were all ready back to not ready.
                    foreach (Player p in Environment.GetPlayers(false).GetPlayers())
                    {
                        p.ToggleReady();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true after the first player whose input shows a selection direction; only the host's
    /// input counts. It reads every player's controller, not one given player's. A right and a left
    /// in the same update both apply, and they cancel out.
    /// </summary>
    private bool CycleThroughGames()
    {
        if (_canChange && Environment.GetPlayers(false).GetPlayers().Count != 0)
        {
            foreach (Player p in Environment.GetPlayers(false).GetPlayers())
            {
                bool used = false;

                // Contains returns NaN when the action is absent, so a non-NaN result means it was
                // pressed.
                if (p.IsHost() && !float.IsNaN(p.GetController().Contains(ActionType.SelectionRight)))
                {
                    SwitchQueuedGame(true);
                    used = true;
                }

                if (p.IsHost() && !float.IsNaN(p.GetController().Contains(ActionType.SelectionLeft)))
                {
                    SwitchQueuedGame(false);
                    used = true;
                }
                if (used)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Steps the queued game right (Annex, Falldown, Gravitation, Labyrinth, then Annex again) or
    /// left through the reverse order. Labyrinth is skipped when Environment.demoLabyrnith is null.
    /// Example: Gravitation moving right with no Labyrinth demo goes to Annex.
    /// </summary>
    private void SwitchQueuedGame(bool right)
    {
        if (_switching)
            return;

        if (right)
        {
            switch (_queuedGame)
            {
                case GameTitle.Annex:
                    _queuedGame = GameTitle.Falldown;
                    break;
                case GameTitle.Falldown:
                    _queuedGame = GameTitle.Gravitation;
                    break;
                case GameTitle.Gravitation:
                    if (Environment.demoLabyrnith != null)
                        _queuedGame = GameTitle.Labyrinth;
                    else
                        _queuedGame = GameTitle.Annex;
                    break;
                case GameTitle.Labyrinth:
                    _queuedGame = GameTitle.Annex;
                    break;
            }
            // Pulses the right arrow prompt.
            _buttonScales[7].Value = 0.5f;
            _buttonScales[7].GoTo(1, 0.15f);
        }
        else
        {
            switch (_queuedGame)
            {
                case GameTitle.Annex:
                    if (Environment.demoLabyrnith != null)
                        _queuedGame = GameTitle.Labyrinth;
                    else
                        _queuedGame = GameTitle.Gravitation;
                    break;
                case GameTitle.Falldown:
                    _queuedGame = GameTitle.Annex;
                    break;
                case GameTitle.Gravitation:
                    _queuedGame = GameTitle.Falldown;
                    break;
                case GameTitle.Labyrinth:
                    _queuedGame = GameTitle.Gravitation;
                    break;
            }
            // Pulses the left arrow prompt.
            _buttonScales[6].Value = 0.5f;
            _buttonScales[6].GoTo(1, 0.15f);
        }
        // The demo is switched to match, and ready flags are cleared so players must confirm the
        // new game.
        Environment.SetCurrentDemo(_queuedGame);
        Environment.ResetCurrentDemo(false);
        Environment.GetPlayers(false).SetAllNotReady();
    }

    /// <summary>
    /// Polls all four gamepads for a held Start and tries to join that pad. A held button is
    /// checked on every update, but CheckAndAddPlayer refuses a pad that already owns a non-puppet
    /// player, so one press adds at most one player.
    /// </summary>
    private void CheckForJoiningPlayers()
    {
        if (_switching)
        {
            return;
        }
        GamePadState gps = GamePad.GetState(PlayerIndex.One);
        if (gps.IsButtonDown(Buttons.Start)
            && CheckAndAddPlayer(PlayerIndex.One))
        {
            _buttonScales[4].Value = 0.5f;
            _buttonScales[4].GoTo(1, 0.15f);
        }

        gps = GamePad.GetState(PlayerIndex.Two);
        if (gps.IsButtonDown(Buttons.Start)
            && CheckAndAddPlayer(PlayerIndex.Two))
        {
            _buttonScales[4].Value = 0.5f;
            _buttonScales[4].GoTo(1, 0.15f);
        }

        gps = GamePad.GetState(PlayerIndex.Three);
        if (gps.IsButtonDown(Buttons.Start)
            && CheckAndAddPlayer(PlayerIndex.Three))
        {
            _buttonScales[4].Value = 0.5f;
            _buttonScales[4].GoTo(1, 0.15f);
        }

        gps = GamePad.GetState(PlayerIndex.Four);
        if (gps.IsButtonDown(Buttons.Start)
            && CheckAndAddPlayer(PlayerIndex.Four))
        {
            _buttonScales[4].Value = 0.5f;
            _buttonScales[4].GoTo(1, 0.15f);
        }

        // Any change in player count, from a join, a bot or a removal, clears every ready flag.
        if (_prevPlayerCount != Environment.GetPlayers(false).GetPlayers().Count)
        {
            Environment.GetPlayers(false).SetAllNotReady();
        }
        _prevPlayerCount = Environment.GetPlayers(false).GetPlayers().Count;
    }

    /// <summary>
    /// Adds a player for playerIndex through the first local player that has no match: one whose
    /// gamertag already belongs to a player on that pad. The new player uses the gamer signed in on
    /// that pad, or the local player's gamer when none is signed in. Returns false when the pad is
    /// taken or no local player qualifies.
    /// </summary>
    private bool CheckAndAddPlayer(PlayerIndex playerIndex)
    {
        //If that controller has already registered a non-puppet player then false.
        foreach (Player p in Environment.GetPlayers(false).GetPlayers())
        {
            if (!p.GetController().Puppet && p.GetController().playerIndex == playerIndex)
            {
                return false;
            }
        }
        foreach (Player p in Environment.GetPlayers(false).GetPlayers())
        {
            //Ensure that the player attributed to this screen can add it's controller.
            if (p.isLocal())
            {
                //Having two players as the same gamertag on the same controller? 
                bool playerAlreadyExists = false;
                foreach (Player pQ in Environment.GetPlayers(false).GetPlayers())
                {
                    // Bots are excluded so that only human profiles count as duplicates.
                    if (!p.IsBot && !pQ.IsBot && p.GetGamer().Gamertag.Equals(pQ.GetGamer().Gamertag) && pQ.GetLocalPlayerIndex() == playerIndex)
                    {
                        playerAlreadyExists = true;
                        break;
                    }
                }

                if (!playerAlreadyExists)
                {
                    //Get the gamer from the controller.
                    Gamer gamer = null;
                    foreach (SignedInGamer g in Gamer.SignedInGamers)
                    {
                        if (g.PlayerIndex == playerIndex)
                        {
                            gamer = g;
                            break;
                        }
                    }
                    // Room is made first so AddPlayer has a slot.
                    Environment.GetPlayers(false).MakeSpaceForJoiningPlayer();
                    Environment.GetPlayers(false).AddPlayer(gamer != null ? gamer : p.GetGamer(), true, playerIndex);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Handles each player's buttons unless a game switch is underway. Ready and color apply to
    /// every player; game, option, toggled-row, bot and removal controls apply only offline or to
    /// local players on the host. Several actions return at once and end input handling for all
    /// remaining players in this update.
    /// </summary>
    private void UpdateSelections()
    {
        if (_switching)
        {
            return;
        }
        for (int i = 0; i < Environment.GetPlayers(false).GetPlayers().Count; i++)
        {
            Player p = Environment.GetPlayers(false).GetPlayers()[i];
            if (!float.IsNaN(p.GetController().Contains(ActionType.Select)))
            {
                p.ToggleReady();
                _buttonScales[0].Value = 0.5f;
                _buttonScales[0].GoTo(1, 0.15f);
            }
            if (!float.IsNaN(p.GetController().Contains(ActionType.XButton)))
            {
                // Assigns the next color from PlayerManager.
                p.color = PlayerManager.GetNextColor(false);
                _buttonScales[2].Value = 0.5f;
                _buttonScales[2].GoTo(1, 0.15f);
            }
            
            if ((Environment.GetNetworkSession() != null && Environment.GetNetworkSession().IsHost && p.isLocal()) || Environment.GetNetworkSession() == null)
            {
                // A successful game change ends this update's input handling, so no other input
                // applies on the same update.
                if (CycleThroughGames())
                    return;

                if (!float.IsNaN(p.GetController().Contains(ActionType.LeftBumper)))
                {
                    // The bumpers move the highlighted row used by the remove action and by the
                    // row frame in Draw.
                    Environment.GetPlayers(false).CycleToggledIndex(false);
                    _buttonScales[10].Value = 0.5f;
                    _buttonScales[10].GoTo(1, 0.15f);
                }
                if (!float.IsNaN(p.GetController().Contains(ActionType.RightBumper)))
                {
                    Environment.GetPlayers(false).CycleToggledIndex(true);
                    _buttonScales[11].Value = 0.5f;
                    _buttonScales[11].GoTo(1, 0.15f);
                }
                if (!float.IsNaN(p.GetController().Contains(ActionType.YButton)))
                {
                    // On success the method returns; when AddBot returns null, the break ends the
                    // player loop, skipping the rest of this player's input and all remaining
                    // players.
                    if (Environment.GetPlayers(false).AddBot() != null)
                    {
                        _buttonScales[3].Value = 0.5f;
                        _buttonScales[3].GoTo(1, 0.15f);
                    }
                    else { break; }
                    return;
                }

                // The index is checked against the count so that stepping into the list is in
                // range.
                if (!float.IsNaN(p.GetController().Contains(ActionType.BackButton)) && Environment.GetPlayers(false).GetPlayers().Count > Environment.GetPlayers(false).ToggledIndex)
                {
                    // Only remote players or bots can be removed this way; local humans leave with
                    // GoBack.
                    if (!Environment.GetPlayers(false).GetPlayers()[Environment.GetPlayers(false).ToggledIndex].isLocal() ||
                        Environment.GetPlayers(false).GetPlayers()[Environment.GetPlayers(false).ToggledIndex].IsBot)
                    {
                        Environment.GetPlayers(false).RemovePlayer(Environment.GetPlayers(false).GetPlayers()[Environment.GetPlayers(false).ToggledIndex]);
                        // The removed row's slot slides out right away rather than waiting for
                        // UpdateNameOffsets.
                        if (_nameOffsets.Length > Environment.GetPlayers(false).ToggledIndex)
                        {
                            _nameOffsets[Environment.GetPlayers(false).ToggledIndex].GoTo(-1350);
                        }

                        _buttonScales[5].Value = 0.5f;
                        _buttonScales[5].GoTo(1, 0.15f);
                        return;
                    }
                }

                if (!float.IsNaN(p.GetController().Contains(ActionType.SelectionUp)) && Environment.GetCurrentDemo() != null)
                {
                    // The options index wraps upward: with 3 options, index 2 becomes 0.
                    Environment.GetCurrentDemo().OptionsIndex = (Environment.GetCurrentDemo().OptionsIndex + 1) % Environment.GetCurrentDemo().Options.Length;
                    _buttonScales[9].Value = 0.5f;
                    _buttonScales[9].GoTo(1, 0.15f);
                }
                if (!float.IsNaN(p.GetController().Contains(ActionType.SelectionDown)) && Environment.GetCurrentDemo() != null)
                {
                    // Adding Length before subtracting keeps the value non-negative, since C# %
                    // can return negatives: with 3 options, index 0 gives (0+3-1)%3 = 2.
                    Environment.GetCurrentDemo().OptionsIndex = (Environment.GetCurrentDemo().OptionsIndex +
                        Environment.GetCurrentDemo().Options.Length - 1) % Environment.GetCurrentDemo().Options.Length;
                    _buttonScales[8].Value = 0.5f;
                    _buttonScales[8].GoTo(1, 0.15f);
                }
            }
            // GoBack is ignored for an update in which SelectionLeft is also present.
            if (p.isLocal() && !float.IsNaN(p.GetController().Contains(ActionType.GoBack))
                && float.IsNaN(p.GetController().Contains(ActionType.SelectionLeft)))
            {
                _buttonScales[1].Value = 0.5f;
                _buttonScales[1].GoTo(1, 0.15f);

                int localPlayerCount = 0;
                foreach (Player p2 in Environment.GetPlayers(false).GetPlayers())
                {
                    if (p2.isLocal())
                        localPlayerCount++;
                }

                // With other local players present, only this player leaves and the bot counter is
                // incremented; the last local player instead closes the lobby.
                if (localPlayerCount > 1)
                {
                    Environment.GetPlayers(false).RemovePlayer(p);
                    Environment.GetPlayers(false).SetAllNotReady();
                    Environment.GetPlayers(false).IncrementPreviousBotCount();
                    return;
                }
                else
                {
                    _kill = true;
                    Environment.GetPlayers(false).SetAllNotReady();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Draws up to four player rows, the button prompts, the queued game and its demo, the option
    /// text and the sliding bottom messages, using the offsets and scales advanced in Update.
    /// </summary>
    public override void Draw()
    {
        string text = string.Empty;

        //Players
        for (int i = 0; i < Environment.GetPlayers(false).GetPlayers().Count && i < 4; i++)
        {
            // Bumper prompts beside the highlighted row, only for the host or offline, since only
            // they can move it.
            if (Environment.GetPlayers(false).ToggledIndex == i)
            {
                //Movement Controls
                if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
                {
                    Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "-",    
                        new Vector2(600 + _nameOffsets[i].Value, 219 + i * 179), Color.White, 0,
                        Drawer.GetControllerFont().MeasureString("-") / 2,
                        Vector2.One * 0.6f * _buttonScales[10].Value, SpriteEffects.None, 1.0f);

                    Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "*",      
                        new Vector2(750 + _nameOffsets[i].Value, 219 + i * 179), Color.White, 0,
                        Drawer.GetControllerFont().MeasureString("*") / 2,
                        Vector2.One * 0.6f * _buttonScales[11].Value, SpriteEffects.None, 1.0f);
                }
            }

            //Player's Name and status.
            text = Environment.GetPlayers(false).GetPlayers()[i].GetDisplayName();
            float scale = 0.275f;
            // Long names are shrunk to fit 714 pixels. Example: measured width 3000 gives 3000 *
            // 0.275 = 825, so the scale becomes 0.275 * 714 / 825 = 0.238.
            if (Drawer.Font.MeasureString(text).X * 0.275 > 714)
            {
                scale *= 714f / (Drawer.Font.MeasureString(text).X * 0.275f);
            }
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, new Vector2(100 + _nameOffsets[i].Value, 100 + i * 179),
                Environment.GetPlayers(false).GetPlayers()[i].GetVoiceColor(), 0, Vector2.Zero, Vector2.One * scale,
                SpriteEffects.None, 1.0f);
            
            // Status line: total score, then the host tag in a networked shared session, then a
            // separator and the ready tag when both apply.
            text = Environment.GetPlayers(false).GetPlayers()[i].GetTotalScore() +
                (Environment.GetPlayers(false).GetPlayers()[i].IsHost() && Environment.IsNetworkedShared() ? 
                Environment.gameText.Text(Phrase.Host) : string.Empty) +
                ((Environment.GetPlayers(false).GetPlayers()[i].IsHost() && Environment.IsNetworkedShared() && Environment.GetPlayers(false).GetPlayers()[i].IsReady) ? " - " : string.Empty) +
                (Environment.GetPlayers(false).GetPlayers()[i].IsReady ? Environment.gameText.Text(Phrase.Ready) : string.Empty);

            float xOffset = 0;
            string cIndex = string.Empty;
            // Local human players get their pad glyph, and their status text moves 100 pixels
            // right to leave room for it.
            if (Environment.GetPlayers(false).GetPlayers()[i].GetController() != null &&
                Environment.GetPlayers(false).GetPlayers()[i].isLocal() && !Environment.GetPlayers(false).GetPlayers()[i].IsBot)
            {
                xOffset = 100;
                // The glyph comes from the controller font at a fixed base character code plus the
                // pad index.
                cIndex = ((char)(46 + (int)Environment.GetPlayers(false).GetPlayers()[i].GetController().playerIndex)).ToString();
                Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), cIndex, new Vector2(140 + _nameOffsets[i].Value, 219 + i * 179), 
                    Color.White, 0, Drawer.GetControllerFont().MeasureString(cIndex) / 2,
                    Vector2.One * 0.57f, SpriteEffects.None, 1);
            }

            if (!text.Equals(string.Empty))
            {
                Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, new Vector2(100 + _nameOffsets[i].Value + xOffset, 190 + i * 179),
                    Environment.GetPlayers(false).GetPlayers()[i].GetVoiceColor(), 0, Vector2.Zero, Vector2.One * 0.17f,
                    SpriteEffects.None, 1.0f);
            }

            // Frames the highlighted row with gradients, only for the host or offline.
            if (Environment.GetPlayers(false).ToggledIndex == i)
            {
                if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
                {
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient), 
                        new Vector2(457.5f + _nameOffsets[i].Value, 96 + i * 179), null, Color.White, MathHelper.PiOver2, 
                        VectorStatic.V_3_12p5, VectorStatic.V_1_30, SpriteEffects.None, 1.0f);
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient), 
                        new Vector2(457.5f + _nameOffsets[i].Value, 264 + i * 179), null, Color.White, -MathHelper.PiOver2, 
                        VectorStatic.V_3_12p5, VectorStatic.V_1_30, SpriteEffects.None, 1.0f);
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient), 
                        new Vector2(80 + _nameOffsets[i].Value, 180 + i * 179), null, Color.White, 0,
                        VectorStatic.V_3_12p5, VectorStatic.V_1_6p5, SpriteEffects.None, 1.0f);
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient), 
                        new Vector2(835 + _nameOffsets[i].Value, 180 + i * 179), null, Color.White, 0,
                        VectorStatic.V_3_12p5, VectorStatic.V_1_6p5, SpriteEffects.FlipHorizontally, 1.0f);


                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
                        new Vector2(80 + _nameOffsets[i].Value, 96 + i * 179), null, Color.White, 0,
                        VectorStatic.V_3, 1, SpriteEffects.None, 1.0f);
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
                        new Vector2(835 + _nameOffsets[i].Value, 96 + i * 179), null, Color.White, MathHelper.PiOver2,
                        VectorStatic.V_3, 1, SpriteEffects.None, 1.0f);
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
                        new Vector2(80 + _nameOffsets[i].Value, 264 + i * 179), null, Color.White, 0,
                        VectorStatic.V_3, 1, SpriteEffects.FlipVertically, 1.0f);
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
                        new Vector2(835 + _nameOffsets[i].Value, 264 + i * 179), null, Color.White, MathHelper.Pi,
                        VectorStatic.V_3, 1, SpriteEffects.None, 1.0f);
                }
            }
        }

        //DrawGameQueued
        text = _queuedGame.ToString();
        // The queued game is labelled with its enum name.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, VectorStatic.V_858_100, Color.White, 0, Vector2.Zero, VectorStatic.V_p275,
            SpriteEffects.None, 1.0f);

        //Ready Button
        Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "'", VectorStatic.V_130_955, Color.White, 0, Drawer.GetControllerFont().MeasureString("'") / 2,
            Vector2.One * _buttonScales[0].Value, SpriteEffects.None, 1);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.Ready), VectorStatic.V_190_910, Color.White, 0, Vector2.Zero, VectorStatic.V_p25,
            SpriteEffects.None, 1.0f);

        //Exit Button
        Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), ")", VectorStatic.V_130_1095, Color.White, 0, Drawer.GetControllerFont().MeasureString(")") / 2,
            Vector2.One * _buttonScales[1].Value, SpriteEffects.None, 1.0f);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.Exit), VectorStatic.V_190_1050, Color.White, 0,
            Vector2.Zero, VectorStatic.V_p25, SpriteEffects.None, 1.0f);

        //Change Color Button
        Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "&", VectorStatic.V_540_955, Color.White, 0, Drawer.GetControllerFont().MeasureString("&") / 2,
            Vector2.One * _buttonScales[2].Value, SpriteEffects.None, 1.0f);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.ChangeColor), VectorStatic.V_600_910, Color.White, 0, Vector2.Zero, VectorStatic.V_p25,
            SpriteEffects.None, 1.0f);


        //Add Bot Button
        Color textCol = (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) && 
            (Environment.GetPlayers(false).GetPlayers().Count < 4) ? Color.White : Color.Gray;

        Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "(", VectorStatic.V_540_1095, textCol, 0, Drawer.GetControllerFont().MeasureString("(") / 2,
           Vector2.One * _buttonScales[3].Value, SpriteEffects.None, 1.0f);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.AddAndroid), VectorStatic.V_600_1050, textCol, 0,
            Vector2.Zero, VectorStatic.V_p25, SpriteEffects.None, 1.0f);

        //Join Party Button
        textCol = Environment.GetPlayers(false).GetPlayers().Count < 4 || (Environment.GetPlayers(false).ContainsBot() && 
            (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)) ? Color.White : Color.Gray;
        Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "%", VectorStatic.V_1245_955, textCol, 0, Drawer.GetControllerFont().MeasureString("%") / 2,
            Vector2.One * _buttonScales[4].Value, SpriteEffects.None, 1.0f);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.JoinParty), VectorStatic.V_1305_910, textCol, 0, Vector2.Zero, VectorStatic.V_p25,
            SpriteEffects.None, 1.0f);

        //Remove Bot Button
        if (Environment.GetPlayers(false).GetPlayers().Count > 0 &&
            (!Environment.GetPlayers(false).GetPlayers()[Environment.GetPlayers(false).ToggledIndex].IsHost() ||
            Environment.GetPlayers(false).GetPlayers()[Environment.GetPlayers(false).ToggledIndex].IsBot) &&
            (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost))
        {
            textCol = Color.White;
        }
        else
        {
            textCol = Color.Gray;
        }
        Drawer.DrawControllerSymbol(WorldWindow.GetFullScreenWindow(), "#", VectorStatic.V_1245_1095, textCol, 0, Drawer.GetControllerFont().MeasureString("#") / 2,
           Vector2.One * _buttonScales[5].Value, SpriteEffects.None, 1.0f);

        // Labels the action for a bot or for a human.
        text = Environment.GetPlayers(false).GetPlayers().Count > 0 && Environment.GetPlayers(false).GetPlayers()[Environment.GetPlayers(false).ToggledIndex].IsBot ?
            Environment.gameText.Text(Phrase.RemoveAndroid) : Environment.gameText.Text(Phrase.RemovePlayer);

        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, VectorStatic.V_1305_1050, textCol, 0,
            Vector2.Zero, VectorStatic.V_p25, SpriteEffects.None, 1.0f);

        //Game Queue Arrows
        textCol = (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) ? Color.White : Color.Gray;
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.ArrowPointer), VectorStatic.V_1690_145, null, textCol, 0, VectorStatic.V_20p5,
            2 * _buttonScales[6].Value, SpriteEffects.None, 1.0f);

        textCol = (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) ? Color.White : Color.Gray;
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.ArrowPointer), VectorStatic.V_1785_145, null, textCol, 0, VectorStatic.V_20p5,
            2 * _buttonScales[7].Value, SpriteEffects.FlipHorizontally, 1.0f);

        textCol = (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) ? Color.White : Color.Gray;
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.ArrowPointer), VectorStatic.V_1720_845, null, textCol, -MathHelper.PiOver2,
            VectorStatic.V_20p5, 1.5f * _buttonScales[8].Value, SpriteEffects.None, 1.0f);

        textCol = (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) ? Color.White : Color.Gray;
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.ArrowPointer), VectorStatic.V_1785_845, null, textCol, MathHelper.PiOver2,
            VectorStatic.V_20p5, 1.5f * _buttonScales[9].Value, SpriteEffects.None, 1.0f);

        //Draw the demo if there is one running.
        if (Environment.GetCurrentDemo() != null)
        {
            // The demo preview is drawn, then framed with gradients on each edge and at each
            // corner of the demo rectangle.
            Environment.GetCurrentDemo().Draw();
        }
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X + WorldWindow.GetDemoScreenRectangle().Width / 2f, WorldWindow.GetDemoScreenRectangle().Y),
            null, Color.White, MathHelper.PiOver2, VectorStatic.V_3_12p5, VectorStatic.V_1_38p4, SpriteEffects.None, 1.0f);
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X + WorldWindow.GetDemoScreenRectangle().Width / 2f,
            WorldWindow.GetDemoScreenRectangle().Y + WorldWindow.GetDemoScreenRectangle().Height), null, Color.White, -MathHelper.PiOver2, VectorStatic.V_3_12p5, VectorStatic.V_1_38p4,
            SpriteEffects.None, 1.0f);
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X, WorldWindow.GetDemoScreenRectangle().Y + WorldWindow.GetDemoScreenRectangle().Height / 2f), null, Color.White, 0, VectorStatic.V_3_12p5, VectorStatic.V_1_24,
            SpriteEffects.None, 1.0f);
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradient),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X + WorldWindow.GetDemoScreenRectangle().Width, WorldWindow.GetDemoScreenRectangle().Y + WorldWindow.GetDemoScreenRectangle().Height / 2f), null, Color.White, 0, VectorStatic.V_3_12p5, VectorStatic.V_1_24,
            SpriteEffects.FlipHorizontally, 1.0f);

        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X, WorldWindow.GetDemoScreenRectangle().Y), null, Color.White, 0,
            VectorStatic.V_3, 1, SpriteEffects.None, 1.0f);
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X + WorldWindow.GetDemoScreenRectangle().Width, WorldWindow.GetDemoScreenRectangle().Y), null, Color.White, MathHelper.PiOver2,
            VectorStatic.V_3, 1, SpriteEffects.None, 1.0f);
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X, WorldWindow.GetDemoScreenRectangle().Y + WorldWindow.GetDemoScreenRectangle().Height), null, Color.White, 0,
            VectorStatic.V_3, 1, SpriteEffects.FlipVertically, 1.0f);
        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.BlueGradientSide),
            new Vector2(WorldWindow.GetDemoScreenRectangle().X + WorldWindow.GetDemoScreenRectangle().Width, WorldWindow.GetDemoScreenRectangle().Y + WorldWindow.GetDemoScreenRectangle().Height), null, Color.White, MathHelper.Pi,
            VectorStatic.V_3, 1, SpriteEffects.None, 1.0f);

        if (Environment.GetCurrentDemo() != null)
        {
            // Shows the demo's prompt followed by its selected option.
            text = Environment.gameText.Text(Environment.GetCurrentDemo().Prompt) + Environment.gameText.Text(Environment.GetCurrentDemo().Options[(Environment.GetCurrentDemo().OptionsIndex)]);
        }
        else
        {
            text = string.Empty;
        }
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, VectorStatic.V_858_805, Color.White, 0, Vector2.Zero, VectorStatic.V_p22,
            SpriteEffects.None, 1.0f);


        //Bottom Text
        if (Guide.IsTrialMode)
        {
            text = Environment.gameText.Text(Phrase.SorryTrial1) + _queuedGame.ToString() + Environment.gameText.Text(Phrase.SorryTrial2);
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, new Vector2(Drawer.GetCenter(text, 0.14f).X, _sorryTrialOffset.Value), Color.White,
                0, Vector2.Zero, VectorStatic.V_p14, SpriteEffects.None, 1.0f);

            text = Environment.gameText.Text(Phrase.BuyGameForXboxLive);
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(), text, new Vector2(Drawer.GetCenter(text, 0.14f).X, _buyGameOffset.Value), Color.White,
                0, Vector2.Zero, VectorStatic.V_p14, SpriteEffects.None, 1.0f);
        }
        // The current tip is centered at its sliding Y offset.
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(GetCurrentTip()), new Vector2(
            Drawer.GetCenter(Environment.gameText.Text(GetCurrentTip()), 0.14f).X, _tipOffset.Value),
            Color.White, 0, Vector2.Zero, VectorStatic.V_p14, SpriteEffects.None, 1.0f);

        //Player Count Text
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.RequiresTwoOr), new Vector2(_playerCountOffset.Value, 530),
            Color.White, 0, Vector2.Zero, VectorStatic.V_p24,
            SpriteEffects.None, 1.0f);
        Drawer.DrawString(WorldWindow.GetFullScreenWindow(), Environment.gameText.Text(Phrase.MorePlayers), new Vector2(_playerCountOffset.Value + 40, 590),
            Color.White, 0, Vector2.Zero, VectorStatic.V_p24,
            SpriteEffects.None, 1.0f);

    }
}
