/*
 * Runs the labyrinth race. The constructor sizes the maze from the chosen option and builds the
 * walls and one ball per player, on a background thread outside demo mode. It also gives each bot
 * a fresh AI object. Each Update steps the physics, turns controller axes into pushes on each
 * player's ball, scrolls each player's view to their ball and checks whether a ball has left the
 * maze bounds. Finishers get descending scores starting at 4, and the game ends, or the demo
 * resets, once nobody is still racing or a countdown expires. IsDoneLoading gates the update and
 * draw steps that read _walls or _balls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using FarseerGames.FarseerPhysics;

using System.Threading;

public class Labyrinth : GameWorld
{
    private LabyrinthWalls _walls;
    private BallContainer _balls;
    /// <summary>
    /// Next finishing score to hand out; it starts at 4 and drops by one for each finisher, while a
    /// player Score of 0 means that player is still racing.
    /// </summary>
    private int _score;
    /// <summary>
    /// Maze side length passed to LabyrinthWalls as both width and height.
    /// </summary>
    private int _mazeSize;
    /// <summary>
    /// Player count seen on the previous OrganizePlayers call, used to notice that someone has
    /// left.
    /// </summary>
    private int _previousPlayerCount;
    /// <summary>
    /// Fade value for the maze and balls; it starts at 0 and is sent toward 1 once loading
    /// finishes, and the loading text uses 1 minus it.
    /// </summary>
    public tfloat Transparency { get; set; }

    /// <summary>
    /// Game clock time at which the game is forced to end; long.MaxValue means no countdown is
    /// running.
    /// </summary>
    public long CountDownTimer { get; set; }
    /// <summary>
    /// Finish time per player list index, four slots to match the four start positions.
    /// </summary>
    public long [] Times { get; set; }

    public bool IsDoneLoading { get; set; }

    /// <summary>
    /// Static so the loader thread and other code can reach it without this instance; every
    /// non-demo Update copies Disposed into it.
    /// </summary>
    public static bool IsBeingKilled { get; set; }
    public static Thread WallLoaderThread { get; private set; }
     
    public Labyrinth(bool demo, int optionsIndex, int randomSeed) : base(demo, optionsIndex, randomSeed)
    {
        // Options 0, 1 and 2 give sizes 14, 18 and 22.
        _mazeSize = optionsIndex * 4 + 14;

        physicsSimulator = new PhysicsSimulator(Vector2.Zero);

        Prompt = Phrase.MazeSize;
        Options = new Phrase[] { Phrase.Small, Phrase.Medium, Phrase.Large };
        howToPlayPhrase = Phrase.LabyrinthDirections;
        howToPlayTextHeight = -2674f;

        if (!demo)
        {
            Environment.GetPlayers(IsDemo()).SharedScreen = false;
            Environment.DrawBoarder = true;
            Environment.InDemo = false;
        }

        Environment.GetPlayers(IsDemo()).ClearScores();

        gameTitle = GameTitle.Labyrinth;

        IsDoneLoading = false;

        _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;
        _score = 4;

        Times = new long[4];
        // MaxValue keeps the countdown comparison in CheckForWin false until a countdown is
        // started.
        CountDownTimer = long.MaxValue;

        if (!demo)
        {
            Environment.GetPlayers(IsDemo()).SetBotWorlds(this);
        
            if (!Environment.CurrentlyPlayingMusic.Equals("labyrinth"))
            {
                Environment.GetAudio().SongPlay("labyrinth");
                Environment.CurrentlyPlayingMusic = "labyrinth";
            }

            packet = new LabyrinthGameStatePacket(this);
        }

        Transparency = new tfloat(0);

        // The demo builds its maze synchronously; a real game builds it on a thread so Draw can
        // show the loading bar meanwhile, and the game clock restarts from zero.
        if (demo)
            WallLoader();
        else
        {
            IsBeingKilled = false;
            WallLoaderThread = new Thread(new ThreadStart(WallLoader));
            WallLoaderThread.Start();
            GameClock.Reset();
            GameClock.Unpause();
        }

        // Only players flagged as bots that are also BotPlayer instances get a fresh labyrinth AI
        // object.
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            if (p.IsBot && p is BotPlayer)
            {
                (p as BotPlayer).Reset();
                (p as BotPlayer).AIObject = new LabyrinthAIObject();
            }

        // In a real game the loader thread may not have assigned _balls yet, so this can receive
        // null.
        AIManager.Reset(_balls);
    }

    /* Chop players who have left out of the game for any reason (graceful exit or killing) */
    private void OrganizePlayers()
    {
        // Balls are only pruned when the player list has shrunk since the last call.
        if (_previousPlayerCount > Environment.GetPlayers(IsDemo()).GetPlayers().Count)
        {
            bool removed = false;

            // Removing from the ball list while enumerating it would break the foreach, so each
            // pass removes at most one ball and restarts until a pass removes nothing.
            do
            {
                removed = false;

                // A ball goes when it has no owner or its owner has left, but balls whose departed
                // owner was a bot are kept.
                foreach (Ball b in _balls.GetBalls())
                    if (b.player == null ||
                        Environment.GetPlayers(IsDemo()).GetPlayer(b.player) == null)

                        if (b.player == null ||
                            !b.player.IsBot)
                        {
                            _balls.Remove(b, physicsSimulator);

                            removed = true;
                            break;
                        }
            } while (removed);
        }

        _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;

        // Every ball still without a current owner, including kept bot balls, is offered to a
        // player who does not already steer one.
        if (_balls != null && _balls.GetBalls() != null)
            foreach (Ball b in _balls.GetBalls())
                if (b.player == null ||
                    Environment.GetPlayers(IsDemo()).GetPlayer(b.player) == null)

                    TryAssignPlayer(b);
    }

    /* Try to find a new ball to represent this player */
    private void TryAssignPlayer(Ball b)
    {
        bool assigned;

        // Gives ball b to the first player in list order who owns no other ball; with players A
        // and B where A already steers another ball, b goes to B, and if every player has a ball b
        // stays unowned.
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
        {
            assigned = false;

            foreach (Ball b2 in _balls.GetBalls())
                if (b2 != null &&
                    b2.player != null &&
                    !b2.Equals(b) &&
                    b2.player.IsPlayer(p))

                {
                    assigned = true;
                    break;
                }

            if (!assigned)
            {
                b.player = p;
                break;
            }
        }
    }

    public override void Reset(bool selfReset)
    {
        // Restarts the demo in place; it always uses the demo player list (GetPlayers(true)), and
        // CheckForWin calls it only in demo mode.
        base.Reset(selfReset);

        AIManager.Reset(_balls);
        GameClock.Reset();
        GameClock.Unpause();

        Environment.GetPlayers(true).ClearScores();
        Environment.GetPlayers(true).SetBotWorlds(Environment.GetCurrentDemo());

        foreach (Player p in Environment.GetPlayers(true).GetPlayers())
            if (p.IsBot)
            {
                (p as BotPlayer).Reset();
                (p as BotPlayer).AIObject = new LabyrinthAIObject();
            }

        _balls.SetAIBalls();

        CountDownTimer = long.MaxValue;
        _score = 4;

        // Runs the maze's BFS four times, each from a randomly chosen tile, passing the indices 0
        // to 3.
        for (int i = 0; i < 4; i++)
            GetMaze().BFS(GetMaze().GetTiles()[random.Next(GetMaze().GetTiles().Length)], i);

        if (IsDemo())
        {
            // Puts the first four balls back on the same four center cells that SetPlayerPosition
            // uses, so at least four balls must exist.
            _balls.GetBalls()[0].body.Position = new Vector2((_walls.GetMaze().GetWidth() / 2 - 1) * 230, (_walls.GetMaze().GetHeight() / 2 - 1) * 230);
            _balls.GetBalls()[1].body.Position = new Vector2((_walls.GetMaze().GetWidth() / 2) * 230, (_walls.GetMaze().GetHeight() / 2 - 1) * 230);
            _balls.GetBalls()[2].body.Position = new Vector2((_walls.GetMaze().GetWidth() / 2 - 1) * 230, (_walls.GetMaze().GetHeight() / 2) * 230);
            _balls.GetBalls()[3].body.Position = new Vector2((_walls.GetMaze().GetWidth() / 2) * 230, (_walls.GetMaze().GetHeight() / 2) * 230);
        }
    }

    public BallContainer GetBallContainer()
    {
        return _balls;
    }

    private void WallLoader()
    {
        // Runs on the worker thread in a real game, so the main thread must not read _walls or
        // _balls until IsDoneLoading is set.
        try
        {
            _walls = new LabyrinthWalls(physicsSimulator, _mazeSize, _mazeSize, random, IsDemo());

            _balls = new BallContainer();

            PlacePlayers();

            // Only offline, host or demo sessions mark loading finished and start the fade-in
            // here.
            if (Environment.GetNetworkSession() == null ||
                Environment.GetNetworkSession().IsHost ||
                IsDemo())
            {
                IsDoneLoading = true;
                Transparency.GoTo(1);
            }
        } catch
        {
        }
    }

    private void PlacePlayers()
    {
        // Creates one ball per player, then applies drag 200 and friction 0.6 to all balls; AI
        // balls are set here only outside the demo.
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            SetPlayerPosition(p);

        _balls.SetDrag(200);
        _balls.SetFriction(0.6f);

        if (!IsDemo())
            _balls.SetAIBalls();
    }

    private void SetPlayerPosition(Player p)
    {
        // The first four players start on the four cells around the maze center, 230 units per
        // cell; with width and height 14, player 0 starts at (1380, 1380) and player 3 at (1610,
        // 1610). Players past index 3 get no ball.
        if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 0)
            _balls.Add(physicsSimulator, new Vector2((_walls.GetMaze().GetWidth() / 2 - 1) * 230, (_walls.GetMaze().GetHeight() / 2 - 1) * 230), 55, p);
        else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 1)
            _balls.Add(physicsSimulator, new Vector2((_walls.GetMaze().GetWidth() / 2) * 230, (_walls.GetMaze().GetHeight() / 2 - 1) * 230), 55, p);
        else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 2)
            _balls.Add(physicsSimulator, new Vector2((_walls.GetMaze().GetWidth() / 2 - 1) * 230, (_walls.GetMaze().GetHeight() / 2) * 230), 55, p);
        else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 3)
            _balls.Add(physicsSimulator, new Vector2((_walls.GetMaze().GetWidth() / 2) * 230, (_walls.GetMaze().GetHeight() / 2) * 230), 55, p);
    }

    private void ControlAgents()
    {
        float x;
        float y;

        // Players without a ball or without a controller are skipped.
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            if (_balls.GetBall(p) != null && p.GetController() != null)
            {
                x = p.GetController().Contains(ActionType.MoveHorizontal);
                y = p.GetController().Contains(ActionType.MoveVertical);

                // A NaN axis value is treated as no input on that axis.
                if (float.IsNaN(x))
                    x = 0;
                if (float.IsNaN(y))
                    y = 0;

                // The axis vector drives both an impulse scaled by 1300 and a force scaled by
                // 10500; full right input (1, 0) gives impulse (1300, 0) and force (10500, 0).
                _balls.GetBall(p).body.ApplyImpulse(1300 * new Vector2(x,y));
                _balls.GetBall(p).body.ApplyForce(10500 * new Vector2(x,y));
            }
    }

    public override void Update()
    {
        if (!IsDemo())
            IsBeingKilled = Disposed;

        Transparency.Update();

        if (!IsDemo())
            Environment.GetPlayers(false).SharedScreen = false;

        // Bots are pointed at this world on every frame.
        Environment.GetPlayers(IsDemo()).SetBotWorlds(this);

        // Only offline, host or demo sessions refresh AI balls, and only after loading.
        if (_balls != null && IsDoneLoading)
            if (Environment.GetNetworkSession() == null || 
                Environment.GetNetworkSession().IsHost ||
                IsDemo())

                    _balls.SetAIBalls();

        // The first non-puppet controller whose Pause value is not NaN pauses the games, and the
        // scan stops there.
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            if (!p.GetController().Puppet &&
                !float.IsNaN(p.GetController().Contains(ActionType.Pause)))
            {
                Environment.GetGames().Pause();
                break;
            }
     
            // Despite its indentation this runs after the pause loop, not inside it, so the
            // physics steps a fixed 1/60 on every frame, even while loading.
            physicsSimulator.Update(1f / 60f);
            
            // Balls update from the new physics state first, then input is applied, views are
            // re-centred and finishes are checked.
            if (IsDoneLoading)
            {
          
                _balls.Update(physicsSimulator);
                ControlAgents();
                GetOffsets();
                CheckForWin();
            }
        if (IsDoneLoading)
            OrganizePlayers();

        // The AI manager receives null until loading is done.
        AIManager.Update(IsDoneLoading ? _balls : null, random);

        base.Update();
    }

    /* Each puppet sees a different finishing screen */
    private void CheckForWin()
    {
        bool running = false;

        foreach (Ball b in _balls.GetBalls())
        {
            /* If player is finished already, we don't check anymore */
            if (b.player.Score == 0)
            {
                // A ball has finished once its centre is more than Radius + 130 beyond the outer
                // cell centres on any side; with width 14 and a radius of 55 the right limit is 13
                // * 230 + 185 = 3175.
                if (b.body.position.X < -(b.Radius + 130) ||
                    b.body.position.X > (_walls.GetMaze().GetWidth() - 1) * 230 + (b.Radius + 130) ||
                    b.body.position.Y < -(b.Radius + 130) ||
                    b.body.position.Y > (_walls.GetMaze().GetHeight() - 1) * 230 + (b.Radius + 130))
                {
                    // Post-decrement: the first finisher gets 4, the next 3, and so on.
                    b.player.Score = _score--;
                    b.OutOfPlay = true;

                    /* Only if we're a host (or in single-player mode, do we have the 
                     * authority to signal end of game) */
                    if (Environment.GetNetworkSession() == null ||
                        Environment.GetNetworkSession().IsHost)
                    {

                        Times[Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(b.player)] = GameClock.Now;

                        // After the decrement, 4 - _score counts the finishers, so the countdown
                        // starts when all but one player has finished; with three players it
                        // starts at the second finisher (_score 2, 4 - 2 + 1 = 3) and ends
                        // 150,000,000 clock units later.
                        if (!IsDemo() &&
                            Environment.GetPlayers(IsDemo()).GetPlayers().Count > 1 &&
                            4 - _score + 1 == Environment.GetPlayers(IsDemo()).GetPlayers().Count)

                            CountDownTimer = GameClock.Now + 15000000 * 10;
                    }

                    // At most one finisher is handled per frame; others are caught on later
                    // frames.
                    break;
                }
            }
        }

        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            if (p.Score == 0)
            {
                running = true;
                break;
            }

        // Ends when nobody is still racing, when the countdown has passed, or in the demo as soon
        // as the first player finishes; a real game then signals game over when offline or when
        // hosting, while the demo resets itself.
        if (!running ||
            (GameClock.Now > CountDownTimer && (!IsDemo() || Environment.GetPlayers(IsDemo()).GetPlayers()[0].Score == 0)) ||

            (IsDemo() && Environment.GetPlayers(IsDemo()).GetPlayers()[0].Score != 0))

            if (!IsDemo())
            {
                if (Environment.GetNetworkSession() == null ||
                    Environment.GetNetworkSession().IsHost)

                    Environment.GetGames().GameOver();
            }
            else
                Reset(true);
    }

    public LabyrinthMaze GetMaze()
    {
        // Returns null until the loader has built the walls.
        if (_walls != null)
            return _walls.GetMaze();
        return null;
    }

    private void GetOffsets()
    {
        // Each player's view offset follows their own ball, shifted by the constant
        // VectorStatic.V_960_600.
        foreach (Ball b in _balls.GetBalls())
            b.player.Offset = b.body.position - VectorStatic.V_960_600;
    }

    private string GetWinningBanner(Player p)
    {
        // Maps the finishing score to a placing: 0 (still racing) gives no banner, 4 the localized
        // win phrase, 3 and 2 give 2nd and 3rd, and any other value gives 4th.
        if (p.Score == 0)
            return string.Empty;

        if (p.Score == 4)
            return p.GetDisplayName() + Environment.gameText.Text(Phrase.Wins);
        else if (p.Score == 3)
            return p.GetDisplayName() + " - 2nd";
        else if (p.Score == 2)
            return p.GetDisplayName() + " - 3rd";
        else
            return p.GetDisplayName() + " - 4th";
    }

    public override void Draw()
    {
        Drawer.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(),
            TextureStatic.Get(ImageType.Gradient),
            WorldWindow.GetFullScreenRectangle(),
            null,
            Color.White,
            0,
            Vector2.Zero,
            SpriteEffects.None,
            0);

        // Outside the demo the loading text and bar are drawn on every frame but fade out as
        // Transparency rises to 1.
        if (!IsDemo())
        {
            Vector2 center = Drawer.GetCenter(Environment.gameText.Text(Phrase.Loading), 0.3f);
            
            Drawer.DrawString(WorldWindow.GetFullScreenWindow(),
                Environment.gameText.Text(Phrase.Loading),
                center,
                new Color(Color.White, 1 - Transparency.Value),
                0,
                Vector2.Zero,
                Vector2.One * .3f,
                SpriteEffects.None,
                1f);

            // The bar's horizontal scale is the loaded percentage times one twentieth of the text
            // width, at the same 0.3 scale as the text.
            Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                TextureStatic.Get(ImageType.Blank),
                center + new Vector2(0, 110),
                null,
                new Color(Color.White, 1 - Transparency.Value),
                0,
                Vector2.Zero,
                new Vector2((LabyrinthProgressBar.GetPercentage() * Drawer.Font.MeasureString(Environment.gameText.Text(Phrase.Loading)).X / 20) * .3f, 1),
                SpriteEffects.None,
                1f);
        }

        string winningString;
        Vector2 measurement;

        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
        {
            // Each player's frame gets the whole maze and all balls drawn with that player's own
            // offset.
            if (IsDoneLoading)
            {
                _walls.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : p.Frame, p.Offset, Transparency.Value);
                _balls.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : p.Frame, p.Offset, Transparency.Value);

                if (!IsDemo())
                    p.Draw();
            }

            if (p.Score != 0 && !IsDemo())
            {
                winningString = GetWinningBanner(p);
                measurement = Drawer.Font.MeasureString(winningString);

                // At scale 0.5 the banner fits if its drawn width is at most 1540; otherwise only
                // its horizontal scale shrinks to make it exactly 1540 wide, so a measured width
                // of 4000 gives x scale 0.5 * 1540 / 2000 = 0.385, drawn at a fixed y of 136.
                if (measurement.X * 0.5f <= 1540f)
                    Drawer.DrawString(p.Frame,
                        winningString,
                        Drawer.GetCenter(winningString, .5f) - 350 * Vector2.UnitY,
                        p.color,
                        0,
                        Vector2.Zero,
                        .5f * Vector2.One,
                        SpriteEffects.None,
                        1f);
                else
                {
                    Drawer.DrawString(p.Frame,
                        winningString,
                        new Vector2(Drawer.GetCenter(winningString, .5f * (1540f / (measurement.X * 0.5f))).X,
                            136),
                        p.color,
                        0,
                        Vector2.Zero,
                        new Vector2(.5f * (1540f / (measurement.X * 0.5f)), .5f),
                        SpriteEffects.None,
                        1f);
                }

                // The finish time is looked up in Times by the player's list index.
                winningString = GameClock.GetTimeString(Times[Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p)]);
                
                Drawer.DrawString(p.Frame,
                    winningString,
                    Drawer.GetCenter(winningString, .5f) - 230 * Vector2.UnitY,
                    p.color,
                    0,
                    Vector2.Zero,
                    .5f * Vector2.One,
                    SpriteEffects.None,
                    1f);
            }

            // The demo draws only the first player's view, into the demo window.
            if (IsDemo())
                break;
        }

        // The countdown shows only in multiplayer outside the demo, and only while the last entry
        // in GetGames() is not the game-over screen.
        if (CountDownTimer != long.MaxValue &&
            Environment.GetPlayers(IsDemo()).GetPlayers().Count > 1 &&
            !IsDemo() &&
            Environment.GetGames().GetGames().Last().gameTitle != GameTitle.GameOverScreen)
                Drawer.DrawString(WorldWindow.GetFullScreenWindow(),
                    GameClock.GetTimeString(CountDownTimer - GameClock.Now),
                    Drawer.GetCenter(GameClock.GetTimeString(), .25f),
                    Color.White,
                    0,
                    Vector2.Zero,
                    Vector2.One * .25f,
                    SpriteEffects.None,
                    1f);
        
        base.Draw();
    }
}
