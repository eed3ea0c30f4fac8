/*
 * Runs a tile-contest round on a physics world with no gravity, where each player steers a ball
 * around a tile grid inside a border wall. The constructor builds the simulator, tiles, wall,
 * balls and score display, then calls Reset and PlacePlayers, which both depend on those
 * containers existing. Each Update first syncs ball ownership with the current player list, then
 * steps physics once. Ball state then feeds the tiles and tile state feeds the score display. Last
 * come the end-of-round check, player input and position clamping. In demo mode Reset is reused to
 * restart the round in place instead of ending the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;


using Color = Microsoft.Xna.Framework.Color;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using SpriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

    class Annex : GameWorld
    {
        private BallContainer _balls;
        private TileContainer _tiles;
        private BorderWall _wall;
        private AnnexScoreDisplay _scores;

        /// <summary>
        /// Player count seen on the previous frame; OrganizePlayers compares against it to detect
        /// joins and leaves.
        /// </summary>
        private int _previousPlayerCount;

        /// <summary>
        /// Clock reading when the contested-tile condition was first met; CheckForWin ends the
        /// round once 20000000 clock units have passed after it.
        /// </summary>
        private long _gameOverTimer;
        private bool _gameOver;

        /// <summary>
        /// Clock reading taken after Reset restarted the clock, used to allow a grace period before
        /// a lone player ends the game.
        /// </summary>
        private long _initialTime;

        /// <summary>
        /// The options index selects Short, Medium or Long, and (optionsIndex + 1) * 10 is passed
        /// to the tile container, so index 2 gives 30.
        /// </summary>
        public Annex(bool demo,int optionsIndex)
            : base(demo,optionsIndex)
        {
            Prompt = Phrase.GameDuration;
            Options = new Phrase[] { Phrase.Short, Phrase.Medium, Phrase.Long};

            howToPlayPhrase = Phrase.AnnexDirections;
            howToPlayTextHeight = -5033.5f;

            if (!demo)
            {
                if (!Environment.CurrentlyPlayingMusic.Equals("annex"))
                {
                    Environment.GetAudio().SongPlay("annex");
                    Environment.CurrentlyPlayingMusic = "annex";
                }
                Environment.InDemo = false;
                packet = new AnnexGameStatePacket(this);

                if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) Environment.GetGames().AddCountDownScreen();
            }

            gameTitle = GameTitle.Annex;
            physicsSimulator = new PhysicsSimulator(Vector2.Zero);
            _tiles = new TileContainer(new Vector2(160f+12.5f, 250f), 8, 7, physicsSimulator, 150f, (optionsIndex + 1) * 10);
            _wall = new BorderWall(physicsSimulator, _tiles);
            _balls = new BallContainer();
            _scores = new AnnexScoreDisplay(new Vector2(180f,30f),new Vector2(1700f,30f),IsDemo());

            // Captured before any ball exists so OrganizePlayers only reacts to later changes in
            // the list, not to the initial placement.
            _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;

            // Reset must run after the containers exist because it resets every tile and touches
            // the ball container.
            Reset(true);

            PlacePlayers();
            
            // Taken after Reset, since Reset calls GameClock.Reset and an earlier reading would
            // belong to the old clock.
            _initialTime = GameClock.Now;
        }

        /// <summary>
        /// Restores tiles, clears scores and restarts the clock; it runs at construction and again
        /// each time a demo round ends.
        /// </summary>
        public override void Reset(bool selfReset)
        {
 	        base.Reset(selfReset);
            foreach (Tile t in _tiles.GetTiles())
            {
                t.Reset();
            }
            Environment.GetPlayers(IsDemo()).ClearScores();
            Environment.GetPlayers(IsDemo()).SharedScreen = true;

            // Kept below long.MaxValue by exactly the 20000000 that CheckForWin adds, so that sum
            // cannot overflow before a real time is stored.
            _gameOverTimer = long.MaxValue - 20000000;
            _gameOver = false;

            {
                if (!IsDemo())
                {
                    Environment.GetPlayers(IsDemo()).SetBotWorlds(this);
                }
                // Restarting the clock here makes every GameClock comparison in this class count
                // from the latest reset.
                GameClock.Reset();
                GameClock.Unpause();

                _balls.SetAIBalls();
            }

            // Demo balls are moved back to the four corner start points so a looping demo begins
            // from the same layout each time.
            if (IsDemo() && _balls.GetBalls().Count > 3)
            {
                _balls.GetBalls()[0].body.Position = new Vector2(172.5f, 250f);
                _balls.GetBalls()[1].body.Position = new Vector2(1747.5f, 250f);
                _balls.GetBalls()[2].body.Position = new Vector2(172.5f, 1030f);
                _balls.GetBalls()[3].body.Position = new Vector2(1747.5f, 1030f);
            }
        }

        public BallContainer GetBallContainer()
        {
            return _balls;
        }

        public TileContainer GetTileContainer()
        {
            return _tiles;
        }

        /// <summary>
        /// Ownership is synced before the physics step, and forces from ControlAgents are applied
        /// after it, so input read on this frame acts on the next step.
        /// </summary>
        public override void Update()
        {
            Environment.GetPlayers(IsDemo()).SetBotWorlds(this);

            if (_balls != null)
            {
                // AI ball selection runs only where there is no network session, on the host, or
                // in the demo.
                if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost || IsDemo())
                {
                    _balls.SetAIBalls();
                }
            }

            OrganizePlayers(); 


            // The first non-puppet controller reporting a Pause reading pauses the games and stops
            // the scan; a NaN reading means the action is absent.
            foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            {
                if (!p.GetController().Puppet && !float.IsNaN(p.GetController().Contains(ActionType.Pause)))
                {
                    {
                        Environment.GetGames().Pause();
                    }
                    break;
                }
            }

            physicsSimulator.Update(1f / 60f);
            _balls.Update(physicsSimulator);

            // Tiles are updated from the balls after the physics step so they see this frame's
            // positions, and scores read the tiles after that.
            _tiles.Update(_balls);
            _scores.Update(_tiles);

            CheckForWin();
            ControlAgents();
            MaintainAgents();

            base.Update();
        }

        /// <summary>
        /// Starts the end timer once enough tiles are contested, then ends the round when the timer
        /// has run out, when a non-demo game has had fewer than two players for longer than
        /// 30000000 clock units since start, or when fewer than two balls remain.
        /// </summary>
        private void CheckForWin()
        {
            int count = 0;
            foreach (Tile t in _tiles.GetTiles())
            {
                count += t.IsContested(_balls) ? 1 : 0;
            }
            // The threshold leaves one uncontested tile per player; with 50 tiles and 3 players,
            // 47 contested tiles start the timer.
            if (count >= _tiles.GetTiles().Count - Environment.GetPlayers(IsDemo()).GetPlayers().Count)
            {
                
                // The timer is stamped only on the first frame the condition holds, so later
                // frames do not push the end time back.
                if (!_gameOver)
                {
                    _gameOverTimer = GameClock.Now;
                    _gameOver = true;
                }
            }
            if (_gameOverTimer + 20000000 < GameClock.Now && _gameOver
                || (Environment.GetPlayers(IsDemo()).GetPlayers().Count < 2 && GameClock.Now - _initialTime > 30000000 && !IsDemo())
                || (_balls.GetBalls().Count<2))
            {
                // A demo never calls GameOver; it resets the world and the demo instead, so it
                // keeps looping.
                if (!IsDemo())
                {
                    Environment.GetGames().GameOver();
                }
                else
                {
                    Reset(true);
                    Environment.ResetCurrentDemo(true);
                }
            }
        }

        /// <summary>
        /// When players join, a ball is added for each player that has none; when players leave,
        /// balls whose player is gone are removed unless that player is a bot. Afterward, any ball
        /// left without a listed player is offered a free player.
        /// </summary>
        private void OrganizePlayers()
        {
            if (_previousPlayerCount != Environment.GetPlayers(IsDemo()).GetPlayers().Count)
            {
                bool removed;
                if (_previousPlayerCount < Environment.GetPlayers(IsDemo()).GetPlayers().Count)
                {
                    foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
                    {
                        if (_balls.GetBall(p) == null)
                        {
                            SetPlayerPosition(p);
                        }
                    }
                }
                else if (_previousPlayerCount > Environment.GetPlayers(IsDemo()).GetPlayers().Count)
                {
                    removed = false;
                    // The scan restarts after each removal, so enumeration never continues over a
                    // collection that was just changed.
                    do
                    {
                        removed = false;
                        foreach (Ball b in _balls.GetBalls())
                        {
                            if (b.player == null || Environment.GetPlayers(IsDemo()).GetPlayer(b.player) == null)
                            {
                                if (b.player == null || !b.player.IsBot)
                                {
                                    _balls.Remove(b, physicsSimulator);
                                    removed = true;
                                    break;
                                }
                            }
                        }
                    }
                    while (removed);
                
                }
                // Updated only inside the change branch, so the add or remove work runs once per
                // change.
                _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;
            }

            foreach (Ball b in _balls.GetBalls())
            {
                if (b.player == null || Environment.GetPlayers(IsDemo()).GetPlayer(b.player) == null)
                {
                    TryAssignPlayer(b);
                }
            }
        }

        /// <summary>
        /// Gives the ball the first listed player that no other ball holds; if every player is
        /// taken, the ball keeps its current player.
        /// </summary>
        private void TryAssignPlayer(Ball b)
        {
            foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            {
                bool taken = false;
                foreach (Ball o in _balls.GetBalls())
                {

                    if (o != null && o.player != null && !o.Equals(b) && o.player.IsPlayer(p))
                    {
                        taken = true;
                        break;
                    }
                }
                if (!taken)
                {
                    b.player = p;
                    break;
                }
            }
        }

        /// <summary>
        /// Each player with a live body gets both an impulse and a continuous force in the stick
        /// direction; NaN readings on either axis count as zero.
        /// </summary>
        private void ControlAgents()
        {
            foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            {
                if (p != null && _balls != null && _balls.GetBall(p) != null && _balls.GetBall(p).body != null)
                {
                    float xMove = p.GetController().Contains(ActionType.MoveHorizontal);
                    float yMove = p.GetController().Contains(ActionType.MoveVertical);
                    if (float.IsNaN(xMove))
                    {
                        xMove = 0f;
                    }
                    if (float.IsNaN(yMove))
                    {
                        yMove = 0f;
                    }
                    // With xMove = 1 and yMove = 0, the ball gets an impulse of (1300, 0) and a
                    // force of (10500, 0) this frame.
                    _balls.GetBall(p).body.ApplyImpulse((1300f) * new Vector2(xMove, yMove));
                    _balls.GetBall(p).body.ApplyForce((10500f) * new Vector2(xMove, yMove));
                }
            }
        }

        /// <summary>
        /// Clamps each ball's centre to the rectangle X 132 to 1785 and Y 221 to 1057; velocity is
        /// left unchanged.
        /// </summary>
        private void MaintainAgents()
        {
            foreach (Ball b in _balls.GetBalls())
            {
                if (b.body.position.X < 132f)
                {
                    b.body.Position = new Vector2(132f, b.body.Position.Y);
                }
                else if (b.body.position.X > 1785f)
                {
                    b.body.Position = new Vector2(1785f, b.body.Position.Y);
                }
                if (b.body.position.Y < 221f)
                {
                    b.body.Position = new Vector2(b.body.Position.X, 221f);
                }
                else if (b.body.position.Y > 1057f)
                {
                    b.body.Position = new Vector2(b.body.Position.X, 1057f);
                }
            }
        }

        /// <summary>
        /// Adds a ball per listed player, then sets shared drag and friction on the container and
        /// selects AI balls.
        /// </summary>
        private void PlacePlayers()
        {
            foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            {
                SetPlayerPosition(p);
            }

            _balls.SetDrag(200f);
            _balls.SetFriction(0.6f);
            _balls.SetAIBalls();
        }

        /// <summary>
        /// The player's index in the list picks a corner and unlocks that corner's tile; an index
        /// outside 0 to 3 adds no ball.
        /// </summary>
        private void SetPlayerPosition(Player p)
        {
            if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 0)
            {
                _balls.Add(physicsSimulator, new Vector2(160f + 12.5f, 170f + 80f), 37f, p);
                _tiles.GetTopLeft().ForceUnlocked();
            }
            else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 1)
            {
                _balls.Add(physicsSimulator, new Vector2(160f + 12.5f + 960f + 615f, 170f + 80), 37f, p);
                _tiles.GetTopRight().ForceUnlocked();

            }
            else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 2)
            {
                _balls.Add(physicsSimulator, new Vector2(160f + 12.5f, 1030f), 37f, p);
                _tiles.GetBottomLeft().ForceUnlocked();

            }
            else if (Environment.GetPlayers(IsDemo()).GetPlayers().IndexOf(p) == 3)
            {
                _balls.Add(physicsSimulator, new Vector2(160f + 12.5f + 960f + 615f, 1030f), 37f, p);
                _tiles.GetBottomRight().ForceUnlocked();

            }
        }
      
        /// <summary>
        /// In the demo, a gradient is drawn first as a backdrop, and every layer then goes to the
        /// demo window instead of the full-screen window.
        /// </summary>
        public override void Draw()
        {
            if (IsDemo())
            {
                Drawer.Draw(WorldWindow.GetDemoScreenWindow(), TextureStatic.Get(ImageType.Gradient), WorldWindow.GetFullScreenRectangle(), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);
            }
            _tiles.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow());
            _balls.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow());
            _scores.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow());
            base.Draw();
        }
    }
