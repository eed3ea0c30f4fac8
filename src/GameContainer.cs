/*
 * Keeps an ordered list of screens and games, drawn first to last so later entries sit on top.
 * Play queues one new screen, and ConfigureGames rebuilds the list to show one game with optional
 * countdown and game-over screens. Screens are removed by setting Disposed and are taken out
 * later. Each Update removes one disposed screen, adds the queued one, and releases a pending
 * countdown screen. It then updates screens from the top down and pauses when a local player's
 * controller is disconnected or the Guide opens over a game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

//Contains all the games.
public class GameContainer
{
    /// <summary>
    /// Order matters: the last entry is the top screen for Pause, Update and Draw.
    /// </summary>
    private List<GameWorld> _games;
    /// <summary>
    /// A single pending screen set by Play or GoToTitleScreen; a second call before the next Update
    /// replaces the first.
    /// </summary>
    private GameWorld _toAdd;
    //Makes the countdown screen appear after the current screen is done fading out.
    private Boolean _countdownScreenTrigger;
    /// <summary>
    /// Second stage of the countdown delay; see Update.
    /// </summary>
    private Boolean _countdownScreenTrigger2;
    /// <summary>
    /// Remembers whether the previous ConfigureGames call asked for a game-over screen, so the next
    /// call without one kills everything.
    /// </summary>
    private bool _clientPrevGameOver;
    public bool IsPaused { get; set; } //Flag for determining if game is paused.

    public GameContainer()
    {
        //Initial configuration.
        _games = new List<GameWorld>();
        _toAdd = null;
        _countdownScreenTrigger = false;
        _countdownScreenTrigger2 = false;
        IsPaused = false;
        _clientPrevGameOver = false;
    }

    //Adds user-specified games to the container.
    public void ConfigureGames(GameTitle activeGame, bool hasCountDown, bool gameOverScreen, int randomSeed)
    {
        //Adds countdown screen to screen.
        if (hasCountDown)
        {
            // Stays true when no countdown screen is found in the list, and in that case one is
            // requested.
            bool countDownScreenMissing = true;
            foreach (GameWorld worldBeingChecked in _games)
            {
                //Checks if screen has already been added to container.
                if (worldBeingChecked.gameTitle == GameTitle.CountDownScreen)
                {
                    countDownScreenMissing = false;
                    break;
                }
            }
            //If not, AddCountDownScreen will add it for us.
            if (countDownScreenMissing)
            {
                AddCountDownScreen();
            }
        }

        if (gameOverScreen)
        {
            // Stays true when no game-over screen is found in the list, and in that case one is
            // added.
            bool gameOverScreenMissing = true;
            foreach (GameWorld worldBeingChecked in _games)
            {
                //Checks if screen has already been added to container.
                if (worldBeingChecked.gameTitle == GameTitle.GameOverScreen)
                {
                    gameOverScreenMissing = false;
                    break;
                }
            }
            //Nop? So we add it.
            if (gameOverScreenMissing)
            {
                _games.Add(new GameOverScreen());
            }
            _clientPrevGameOver = true;
        }
        else
        {
            if (_clientPrevGameOver)
            {
                //We're coming out of a game over session...
                //Kill our games, they're likely screwed up.
                KillAll();
            }
            else
            {
                //Get rid of the game over screen, currently visible.
                foreach (GameWorld worldBeingChecked in _games)
                {
                    //Checks if screen has already been added to container.
                    if (worldBeingChecked.gameTitle == GameTitle.GameOverScreen)
                    {
                        // Marked only; Kill removes it on a later Update.
                        worldBeingChecked.Disposed = true;
                    }
                }
            }
            _clientPrevGameOver = false;
        }

        // The lookup goes through the container returned by Environment.GetGames(), not through
        // _games directly.
        bool gameAlreadyPresent = false;
        //Checks if current game has already been added, so we can avoid remaking the games.
        foreach (GameWorld possiblecurGameOnContainer in Environment.GetGames().GetGames())
        {
            if (possiblecurGameOnContainer.gameTitle == activeGame)
            {
                gameAlreadyPresent = true;
                break;
            }
        }
        
        if (!gameAlreadyPresent)
        {
            //Game wasn't already shown... So we need to kill them all.
            KillAll();
            //We add the appropriate game.
            if (activeGame == GameTitle.Annex)
            {
                // Games built here are never demos and take the options index of
                // Environment.GetCurrentDemo(); Falldown and Labyrinth also take randomSeed, so
                // callers passing the same seed get the same layout.
                _games.Add(new Annex(false, Environment.GetCurrentDemo().OptionsIndex));
            }
            else if (activeGame == GameTitle.Falldown)
            {
                _games.Add(new Falldown(false, Environment.GetCurrentDemo().OptionsIndex, randomSeed));
            }
            else if (activeGame == GameTitle.Gravitation)
            {
                _games.Add(new Gravitation(false, Environment.GetCurrentDemo().OptionsIndex));
            }
            else if (activeGame == GameTitle.Labyrinth)
            {
                _games.Add(new Labyrinth(false, Environment.GetCurrentDemo().OptionsIndex, randomSeed));
            }
            else if (activeGame == GameTitle.PartyScreen)
            {
                _games.Add(new PartyScreen((Environment.GetCurrentDemo() == null ? GameTitle.Annex : Environment.GetCurrentDemo().gameTitle), true));
            }
        }
        // Types are recorded on first sight, and each repeat is queued for disposal once.
        List<byte> gameTypesList = new List<byte>();
        List<byte> gameTitlesToKill = new List<byte>();
        //Birth
        foreach (GameWorld gameBeingChecked in _games)
        {
            //Checks if game already exists.
            if (!gameTypesList.Contains(gameBeingChecked.GetGameType()))
            {
                gameTypesList.Add(gameBeingChecked.GetGameType());
            }
            else
            {
                gameTitlesToKill.Add(gameBeingChecked.GetGameType());
            }
        }
        //and the Death...
        foreach (GameWorld gameBeingChecked in _games)
        {
            // Each disposal uses up one queued entry, so the earliest copies are disposed and the
            // latest kept; types [A, B, A] queue one A, which disposes the first A and keeps the
            // last.
            if (gameTitlesToKill.Contains(gameBeingChecked.GetGameType()))
            {
                //Game already exists.
                //Same name. DESTROY!
                gameTitlesToKill.Remove(gameBeingChecked.GetGameType());
                    gameBeingChecked.Disposed = true;
                    if (gameBeingChecked.gameTitle == GameTitle.Labyrinth)
                    {
                        Labyrinth.IsBeingKilled = true;
                    }
            }
        }
    }

    //Returns the active games on this GameContainer instance.
    public List<GameWorld> GetGames()
    {
        return _games;
    }
    
   
    //Makes sure to play the game in the containerOnTop, not a game in the backgroundContainer.
    public void Play(GameTitle gameTitle, bool demo, int optionsIndex)
    {
        //Simple tests for the game to add.
        if (gameTitle == GameTitle.TitleScreen)
        {
            _toAdd = new TitleScreen();
        }
        if (gameTitle == GameTitle.Annex)
        {
            _toAdd = new Annex(demo, optionsIndex);
        }
        if (gameTitle == GameTitle.Falldown)
        {
            // Falldown and Labyrinth are seeded with the milliseconds since midnight.
            _toAdd = new Falldown(demo, optionsIndex, (int)DateTime.Now.TimeOfDay.TotalMilliseconds);
        }
        if (gameTitle == GameTitle.Labyrinth)
        {
            _toAdd = new Labyrinth(demo, optionsIndex, (int)DateTime.Now.TimeOfDay.TotalMilliseconds);
        }
        if (gameTitle == GameTitle.Gravitation)
        {
            _toAdd = new Gravitation(demo, optionsIndex);
        }
        if (gameTitle == GameTitle.PartyScreen)
        {
            while (Environment.GetCurrentDemo() == null) { }
            _toAdd = new PartyScreen(Environment.GetCurrentDemo().gameTitle, true);
        }
    }
    /// <summary>
    /// Called from Update after Kill, so a screen queued by GoToTitleScreen is added as the old
    /// ones start to be removed.
    /// </summary>
    private void Add()
    {
        if (_toAdd != null)
        {
            _games.Add(_toAdd);
            _toAdd = null;
        }
    }
    //We kill games marked to be killed.  Or else.
    private void Kill()
    {
        // Removes at most one disposed screen per call because of the break, so several disposed
        // screens leave over several Updates.
        for (int gameNumber = 0; gameNumber < _games.Count; gameNumber++)
        {
            if (_games[gameNumber].Disposed)
            {
                //Resumes for pause screens.
                if (_games[gameNumber].gameTitle == GameTitle.PauseScreen)
                {
                    // Taking away a disposed pause screen is what clears IsPaused.
                    IsPaused = false;
                }
                _games.Remove(_games[gameNumber]);
                break;
            }
        }
    }
    public void KillAll()
    {
        foreach (GameWorld gameToKill in _games)
        {
            gameToKill.Disposed = true;
        }
        // Set whether or not a Labyrinth is in the list.
        Labyrinth.IsBeingKilled = true;
    }
    //Used for getting the title of the game on the top layer.
    public GameTitle GetMostRecentGameTitle()
    {
        // Scans from the top for one of the four playable games and skips overlay screens; returns
        // TitleScreen when none is found.
        for (int i = _games.Count - 1; i >= 0; i--)
        {
            if (_games[i].gameTitle == GameTitle.Annex || _games[i].gameTitle == GameTitle.Falldown ||
                _games[i].gameTitle == GameTitle.Gravitation ||  _games[i].gameTitle == GameTitle.Labyrinth)
            {
                return _games[i].gameTitle;
            }
        }
        return GameTitle.TitleScreen;
    }
    //Used for most recent game type.
    public GameWorld GetMostRecentGame()
    {
        for (int i = _games.Count - 1; i >= 0; i--)
        {
            if (_games[i].gameTitle == GameTitle.Annex || _games[i].gameTitle == GameTitle.Falldown ||
                _games[i].gameTitle == GameTitle.Gravitation || _games[i].gameTitle == GameTitle.Labyrinth)
            {
                return _games[i];
            }
        }
        // Without a playable game, falls back to the top screen, or to null when the list is
        // empty.
        if (_games.Count > 0)
        {
            return _games[_games.Count - 1];
        }
        return null;
    }
    //These two add the countdown screen only when the Kill Things animation finishes.
    public void AddCountDownScreen()
    {
        _countdownScreenTrigger = true;
        _countdownScreenTrigger2 = false;
    }
    //Used for pausing that works on both computers and the Xbox.  Yay!
    public void Pause()
    {
        //Only runs if game has not been paused yet
        if (!IsPaused)
        {
            // Requires a non-empty list, since Last() throws on an empty one; no pause is added
            // over game-over, title, party or pause screens.
            if (_games.Last().gameTitle != GameTitle.GameOverScreen && 
                _games.Last().gameTitle != GameTitle.TitleScreen &&
                _games.Last().gameTitle != GameTitle.PartyScreen &&
                _games.Last().gameTitle != GameTitle.PauseScreen)
            {
                // The current music volume is saved before the 900 ms fade to half volume.
                Environment.GetAudio().PauseMusicVolumeBackup = Environment.GetAudio().MusicVolume;
                Environment.GetAudio().FadeSong(Environment.GetAudio().MusicVolume / 2, new TimeSpan(0, 0, 0, 0, 900));
                _games.Add(new PauseScreen());
                IsPaused = true;
            }
        }
    }

    //Ends the game the user is playing and goes to the game over screen.
    public void GameOver()
    {
        // Without a network session, or on the host, a game-over screen is added; other peers add
        // nothing here.
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
            _games.Add(new GameOverScreen());
    }
    //Some games poke information from other games. An example is Annex & the scoreboard.
    public Boolean ContainsScreen(GameTitle title)
    {
        foreach (GameWorld world in _games)
        {
            if (world.gameTitle == title)
            {
                return true;
            }
        }
        return false;
    }
    public void GoToTitleScreen()
    {
        // Every screen is marked, and Kill takes them out one per Update while the title screen is
        // added on the next one.
        foreach (GameWorld game in _games)
        {
            game.Disposed = true;
        }
        _toAdd = new TitleScreen();
        Environment.KillNetworkSession();
        Environment.GetPlayers(false).RemoveAllBots();
    }
    //Keeps track of all the games inside a GameContainer.
    public void Update()
    {
        Kill();
        Add();
        // Checked before the first trigger, so a call to AddCountDownScreen adds the screen on the
        // second Update that follows: the first Update sets the second trigger, and the next one
        // adds the screen and clears both.
        if (_countdownScreenTrigger2)
        {
            _games.Add(new CountDownScreen());
            _countdownScreenTrigger = false;
            _countdownScreenTrigger2 = false;
        }

        if (_countdownScreenTrigger)
        {
            _countdownScreenTrigger2 = true;
        }

        // Walks from the top down and stops after the first screen that isn't fading out, so lower
        // screens only update while the ones above fade. A pause screen never stops the walk when
        // Environment.IsNetworkedShared() is true, so games under it keep running.
        for (int gameCounter = _games.Count - 1; gameCounter >= 0; gameCounter--)
        {
            _games[gameCounter].Update();
            if (!(_games[gameCounter].gameTitle == GameTitle.PauseScreen && Environment.IsNetworkedShared()))
            {
                if (!_games[gameCounter].FadingOut)
                {
                    break;
                }
            }
        }
        GameTitle recentGame = GetMostRecentGameTitle();
        bool controllerDisconnected = false;
        // Set when any local human player's gamepad reports disconnected.
        foreach (Player p in Environment.GetPlayers(false).GetPlayers())
        {
            if (!p.IsBot && p.isLocal() && !GamePad.GetState(p.GetController().playerIndex).IsConnected)
            {
                controllerDisconnected = true;
                break;
            }
        }
        if (!IsPaused)
        {
            // Auto-pause also happens when the Guide is visible while the top playable game is one
            // of the four games.
            if (controllerDisconnected || (Guide.IsVisible && (recentGame == GameTitle.Labyrinth || recentGame == GameTitle.Annex ||
                        recentGame == GameTitle.Falldown || recentGame == GameTitle.Gravitation)))
            {
                Pause();
            }
        }
    }
    //Draws all the games in the active GameContainer.
    public void Draw()
    {
        // List order gives bottom-to-top layering.
        foreach (GameWorld world in _games)
        {
            world.Draw();
        }
    }
}
