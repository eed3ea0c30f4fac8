/*
 * Runs one match of the gravity ball game. The constructor builds a zero-gravity physics world,
 * places up to four player balls and starts the clock, and Update then drives every frame. Each
 * frame steps physics, rebuilds the gravity points from ball positions, matches balls to players
 * who joined or left, and applies stick input. It then spawns unowned balls, scores rounds and
 * checks for the end of the match. Spawning, bot assignment, score-display fading and ending the
 * match are skipped on a networked non-host, and every time is compared in GameClock.Now units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Collisions;

class Gravitation : GameWorld
{
    private GravitationBallContainer _balls;

    private GravityController _gravity;

    private StarBackground _background;

    /// <summary>
    /// Clock time of the last spawn; CheckRound sets it into the future to hold spawns back after a
    /// round.
    /// </summary>
    private Int64 _lastAdd;

    private tfloat _scoreTrans;

    /// <summary>
    /// Clock time of the last respawn; scores fade out 27000000 units after it.
    /// </summary>
    private Int64 _repawnedAt;

    /// <summary>
    /// Clock time the winning score was reached. Its start value is Int64.MaxValue - 9000000, so
    /// adding 9000000 in CheckForWin gives exactly Int64.MaxValue, which cannot overflow and which
    /// the clock never exceeds.
    /// </summary>
    private Int64 _gameOverTimer;

    private bool _gameOver;

    /// <summary>
    /// Gravity attractor points, eight per ball, rebuilt by UpdateGravity.
    /// </summary>
    private List<Vector2> _outerField;

    private int _roundsToWin;

    /// <summary>
    /// Clock time at construction; the too-few-players end check waits 30000000 units past it.
    /// </summary>
    private Int64 _initialTime;

    private int _previousPlayerCount;

    /// <summary>
    /// Frames to wait between gravity rebuilds: one for each ball beyond eight.
    /// </summary>
    private int _gravityUpdate;

    private int _lastGravityUpdate;

    public Gravitation(bool demo, int optionsIndex)
        : base(demo, optionsIndex)
    {
        Prompt = Phrase.RoundsToWin;
        Options = new Phrase[]{ Phrase.Number1, Phrase.Number2, Phrase.Number3, 
        Phrase.Number4, Phrase.Number5, Phrase.Number6, Phrase.Number7};
        howToPlayPhrase = Phrase.GravitationDirections;
        howToPlayTextHeight = -4604.5f;
        // The options are Number1 through Number7, so index 0..6 gives 1..7 rounds; index 2 needs
        // 3 round wins.
        _roundsToWin = optionsIndex + 1;
        if (!demo)
        {
            // The song restarts only if a different one is playing, so playing again keeps the
            // track going.
            if (!Environment.CurrentlyPlayingMusic.Equals("gravitation"))
            {
                Environment.GetAudio().SongPlay("gravitation");
                Environment.CurrentlyPlayingMusic = "gravitation";
            }
            Environment.InDemo = false;
            packet = new GravitationGameStatePacket(this);
            if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
            {
                Environment.GetGames().AddCountDownScreen();
            }
        }
        _background = new StarBackground();
        gameTitle = GameTitle.Gravitation;
        if (demo)
        {
            _balls = new GravitationBallContainer(new Rectangle(0, 0, 1920, 1200));
        }
        else
        {
            // In a match the play area spans x 80 to 1840 of the 1920-wide screen; the demo uses
            // the full 1920 by 1200.
            _balls = new GravitationBallContainer(new Rectangle(40 * 2, 0, 1760, 1200));
        }
        _outerField = new List<Vector2>();
        // World gravity is zero, so all pull comes from _gravity.
        physicsSimulator = new PhysicsSimulator(new Vector2(0, 0));
        // The controller starts with the current empty _outerField list, and UpdateGravity later
        // hands it new lists through PointList. The starting strength 2700000 equals
        // UpdateGravity's value when nothing is throttled.
        _gravity = new GravityController(physicsSimulator, physicsSimulator.bodyList, _outerField, 1350000 * 2, 5000);
        Environment.GetPlayers(IsDemo()).ClearScores();
        Environment.GetPlayers(IsDemo()).SharedScreen = true;
        PlacePlayers();
        _lastAdd = 0;
        _repawnedAt = 0;
        _scoreTrans = new tfloat(0.0f);
        _gravityUpdate = 0;
        _lastGravityUpdate = 0;
        _gameOverTimer = Int64.MaxValue - 9000000;
        _gameOver = false;
        if(!demo){Environment.GetPlayers(IsDemo()).SetBotWorlds(this);}
        GameClock.Reset();
        GameClock.Unpause();
        _initialTime = GameClock.Now;
        // Recorded after the balls are placed, so the first OrganizePlayers call sees no drop in
        // player count.
        _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;
        
    }

    /// <summary>
    /// Matches balls to the current player list. When the count has fallen, balls with no player or
    /// with a departed non-bot player are removed, and that includes unowned spawned balls; bot
    /// balls stay. Every ball still lacking a present player is then offered to TryAssignPlayer.
    /// </summary>
    private void OrganizePlayers()
    {
        if (_previousPlayerCount > Environment.GetPlayers(IsDemo()).GetPlayers().Count)
        {
            bool removed = false;
            // Each removal breaks out and restarts the scan, so no enumeration continues over a
            // container that has just changed.
            do
            {
                removed = false;
                foreach (GravitationBall ball in _balls.GetBalls())
                {
                    if (ball.player == null || Environment.GetPlayers(IsDemo()).GetPlayer(ball.player) == null)
                    {
                        if (ball.player == null || !ball.player.IsBot)
                        {
                            _balls.Remove(ball, physicsSimulator);
                            removed = true;
                            break;
                        }
                    }
                }
            }
            while (removed);
        }
        _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;
        foreach (GravitationBall ball in _balls.GetBalls())
        {
            if (ball.player == null || Environment.GetPlayers(IsDemo()).GetPlayer(ball.player) == null)
            {
                TryAssignPlayer(ball);
            }
        }
        
    }

    /// <summary>
    /// Gives b the first player, in list order, who owns no other ball. For example, with players
    /// A, B and C and balls owned by A and C, b gets B. If every player already has a ball, b is
    /// left unchanged.
    /// </summary>
    private void TryAssignPlayer(Ball b)
    {
        bool collision;
        foreach (Player player in Environment.GetPlayers(IsDemo()).GetPlayers())
        {
            collision = false;
            foreach (GravitationBall ball in _balls.GetBalls())
            {
                if (ball != null && ball.player != null && !ball.Equals(b) && ball.player.IsPlayer(player))
                {
                    collision = true;
                    break;
                }
            }
            if (!collision)
            {
                b.player = player;
                break;
            }
        }
    }

    public GravitationBallContainer GetBallContainer()
    {
        return _balls;
    }

    public tfloat GetScoreTransparency(){return _scoreTrans;}

    public override void Update()
    {
        
        // Bots get this world every frame, including in demo, where the constructor skipped the
        // call.
        Environment.GetPlayers(IsDemo()).SetBotWorlds(this);
        if (_balls != null)
        {
            if (Environment.GetNetworkSession() == null ||
                Environment.GetNetworkSession().IsHost ||
                IsDemo())
            {
                _balls.SetAIBalls();
            }
        }
        _scoreTrans.Update();
        foreach (Player player in Environment.GetPlayers(IsDemo()).GetPlayers() )
        {
            // A NaN result means the action is absent, so any number counts as Pause pressed;
            // controllers marked Puppet are ignored.
            if (!player.GetController().Puppet &&
                !Single.IsNaN(player.GetController().Contains(ActionType.Pause)))
            {
                Environment.GetGames().Pause();
                break;
            }
        }
        // Fixed step of one sixtieth of a second per call, whatever the real frame time.
        physicsSimulator.Update(1.0f/60.0f);
        // With 8 or fewer balls _gravityUpdate is 0 and gravity rebuilds every frame. With 11
        // balls it is 3: the counter runs 1, 2, 3 after a rebuild, and the next rebuild comes on
        // the third frame.
        _gravityUpdate = Math.Max(0, _balls.Count - 8);
        if (_gravityUpdate <= _lastGravityUpdate)
        {
            UpdateGravity();
            _lastGravityUpdate = 0;
        }
        _lastGravityUpdate++;
        OrganizePlayers();
        _balls.Update(physicsSimulator);
        ControlAgents();
        AddRandom();
        CheckRound();
        CheckForWin();
        // CheckRound runs earlier in this method, so deaths found here are scored on the next
        // frame.
        _balls.TryKillPlayers();
        _background.Update();
        base.Update();
    }

    public override void Reset(bool selfReset)
    {
        base.Reset(selfReset);
        // With _lastAdd at 0, the next spawn is due as soon as the clock passes 25000000.
        _balls.SetAIBalls();
        _lastAdd = 0;
    }

    /// <summary>
    /// Puts eight attractor points around each ball at its position shifted by 1920 in x, y or
    /// both, never at the ball itself; 11 balls give 88 points. A new list is built each time, so
    /// it must be assigned to PointList or the controller keeps reading the old list. Strength is
    /// 2700000 times (_gravityUpdate + 1), which gives 10800000 with 11 balls.
    /// </summary>
    private void UpdateGravity()
    {
        _outerField = new List<Vector2>();
        foreach (GravitationBall ball in _balls.GetBalls())
        {
            _outerField.Add(new Vector2(ball.body.position.X - 1920,
                                        ball.body.position.Y - 1920));
            _outerField.Add(new Vector2(ball.body.position.X,
                                        ball.body.position.Y - 1920));
            _outerField.Add(new Vector2(ball.body.position.X + 1920,
                                        ball.body.position.Y - 1920));
            _outerField.Add(new Vector2(ball.body.position.X - 1920,
                                        ball.body.position.Y));
            _outerField.Add(new Vector2(ball.body.position.X + 1920,
                                        ball.body.position.Y));
            _outerField.Add(new Vector2(ball.body.position.X - 1920,
                                        ball.body.position.Y + 1920));
            _outerField.Add(new Vector2(ball.body.position.X,
                                        ball.body.position.Y + 1920));
            _outerField.Add(new Vector2(ball.body.position.X + 1920,
                                        ball.body.position.Y + 1920));

        }
        _gravity.PointList = _outerField;
        _gravity.Strength = 1350000 * 2 * (_gravityUpdate + 1f);
        _gravity.Update(0, 0);
    }

    /// <summary>
    /// Runs when at most one player ball is left. Unowned balls are cleared, the survivor gets a
    /// point (if nobody survives, nobody scores), players respawn and scores fade in. The next
    /// spawn lands 61000000 units later: the 36000000 offset plus the 25000000 interval in
    /// AddRandom.
    /// </summary>
    private void CheckRound()
    {
        if (_balls.RemainingPlayers() <= 1)
        {
            _balls.KillNPCs(physicsSimulator);
            if (_balls.RemainingPlayer() != null)
            {
                _balls.RemainingPlayer().Score += 1;
            }
                
            _balls.RespawnPlayers(physicsSimulator, random);
            _lastAdd = GameClock.Now + 36000000;
            _repawnedAt = GameClock.Now;
            if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
            {
                _scoreTrans.GoTo(1.0f);
            }
        }
        // This check runs every frame, so scores stay hidden from 27000000 units after a respawn
        // until the next round ends.
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            if (_repawnedAt + 27000000 < GameClock.Now)
            {
                _scoreTrans.GoTo(0.0f); 
            }
        }
    }

    private void AddRandom()
    {
        if ( Environment.GetNetworkSession() == null ||
            Environment.GetNetworkSession().IsHost || IsDemo())
        {
            // Spawns one unowned ball each time 25000000 units have passed since _lastAdd.
            if (_lastAdd + 25000000 < GameClock.Now)
            {
                _balls.AddRandom(physicsSimulator, random);
                _lastAdd = GameClock.Now;
                Environment.GetAudio().PlaySound(SoundType.Spawn, 0.25f);
            }
        }
    }

    private void ControlAgents()
    {
        float x, y;
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
        {
            x = p.GetController().Contains(ActionType.MoveHorizontal);
            y = p.GetController().Contains(ActionType.MoveVertical);
            // NaN means no input on that axis and is treated as 0.
            if (Single.IsNaN(x)) { x = 0; }
            if (Single.IsNaN(y)) { y = 0; }
            if (_balls != null && _balls.GetBall(p) != null && _balls.GetBall(p).body != null)
            {
                // Every frame the ball gets both an impulse of 1300 and a force of 10500 along the
                // stick; full right gives (1300, 0) and (10500, 0).
                _balls.GetBall(p).body.ApplyImpulse(1300 * new Vector2(x, y));
                _balls.GetBall(p).body.ApplyForce(10500 * new Vector2(x, y));
            }

        }
        // Merges overlapping unowned balls. The first pair closer than about 4.47 (distance
        // squared under 20) loses its second ball, and the double break removes at most one ball
        // per frame.
        bool done;
        foreach (GravitationBall ball in _balls.GetBalls())
        {
            if (ball.player == null)
            {
                done = false;
                foreach (GravitationBall ball2 in _balls.GetBalls())
                {
                    if (ball2.player == null && !ball.Equals(ball2) &&
                        VectorStatic.DistanceSquared(ball.body.position, ball2.body.position) < 20.0f)
                    {
                        _balls.Remove(ball2, physicsSimulator);
                        done = true;
                        break;
                    }
                }
                if (done){break;}
            }
        }
    }

    /// <summary>
    /// The first player found at or above _roundsToWin starts a 9000000-unit delay before GameOver.
    /// The match also ends when fewer than two players or fewer than two balls remain, but only
    /// 30000000 units after the start. &amp;&amp; binds tighter than ||, so the timer test counts
    /// only once _gameOver is set.
    /// </summary>
    private void CheckForWin()
    {
        if (!IsDemo())
        {
            if (Environment.GetNetworkSession() == null ||
                Environment.GetNetworkSession().IsHost)
            {
                foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
                {
                    if (p.Score >= _roundsToWin && !_gameOver)
                    {
                        _gameOverTimer = GameClock.Now;
                        _gameOver = true;
                        break;
                    }
                }
                if (_gameOverTimer + 9000000 < GameClock.Now && _gameOver ||
                    ((Environment.GetPlayers(IsDemo()).GetPlayers().Count < 2 ||
                        _balls.GetBalls().Count < 2) &&
                        (GameClock.Now - _initialTime > (2 * 15 * 1000000) && !IsDemo())))
                {
                    Environment.GetGames().GameOver();
                }
            }
        }
    }

    private void PlacePlayers()
    {
        foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
        {
            SetPlayerPosition(p);
        }
        _balls.SetDrag(200);
        if(!IsDemo())
            _balls.SetAIBalls();
    }

    /// <summary>
    /// List index picks a corner: 0 is (480, 300), 1 is (1440, 900), 2 is (1440, 300) and 3 is
    /// (480, 900). The first two players therefore start diagonally opposite, and players past
    /// index 3 get no ball.
    /// </summary>
    private void SetPlayerPosition(Player p)
    {
        if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 0)
        {
            _balls.Add(new GravitationBall(physicsSimulator, new Vector2(480, 300), 45, p));
        }
        else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 3)
        {
            _balls.Add(new GravitationBall(physicsSimulator, new Vector2(480, 900), 45, p));
        }
        else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 2)
        {
            _balls.Add(new GravitationBall(physicsSimulator, new Vector2(1440, 300), 45, p));
        }
        else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 1)
        {
            _balls.Add(new GravitationBall(physicsSimulator, new Vector2(1440, 900), 45, p));
        }
    }

    public override void Draw()
    {
        _background.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow());
        _balls.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow());
        _balls.DrawScores(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), _scoreTrans.Value);
        // Drawn after the balls and scores, so the black rectangles cover whatever lies under
        // them.
        _balls.DrawBlackRectangles(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow());
        base.Draw();
    }
}
