/*
 * Runs a vertical survival game in which balls fall under gravity past platforms while a camera
 * offset follows them. Balls whose bottom edge scrolls above the offset are killed. When at most
 * one ball is left and it nears a baseline platform, or when none are left, the survivor scores a
 * point and the others respawn. Scoring and respawns also temporarily show score text above each
 * ball. Camera math, kills, spawns and AI selection run only with no network session, on the host,
 * or in the demo. The current and two older offsets let Draw layer ghost copies of the scrolling
 * background. PlayerStruct is a read-only holder of per-player fields set once in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;

using Color = Microsoft.Xna.Framework.Color;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using SpriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;


    /// <summary>
    /// Plain value holder; every field is set in the constructor and only exposed through getters
    /// afterward.
    /// </summary>
    public class PlayerStruct
    {
        private int _index;
        private int _gamerID;
        private int _localID;
        private bool _isDying;
        private bool _isReady;
        private byte _colorIndex;
        private byte _score;
        private uint _totalScore;
        private bool _isBot;
        private uint _controller;

        public PlayerStruct(
            int index,
            int gamerID,
            int localID,
            bool isDying,
            bool isReady,
            byte colorIndex,
            byte score,
            bool isBot,
            uint controller,
            uint totalScore
        )
        {
            _index = index;
            _gamerID = gamerID;
            _localID = localID;
            _isDying = isDying;
            _isReady = isReady;
            _colorIndex = colorIndex;
            _score = score;
            _isBot = isBot;
            _controller = controller;
            _totalScore = totalScore;
        }

        public uint GetTotalScore() { return _totalScore; }
        public int GetIndex() { return _index; }
        public int GetGamerID() { return _gamerID; }
        public int GetLocalID() { return _localID; }
        public bool IsDying() { return _isDying; }
        public bool IsReady() { return _isReady; }
        public byte GetColorIndex() { return _colorIndex; }
        public byte GetScore() {return _score;}
        public bool IsBot() { return _isBot; }
        public uint GetController() { return _controller; }
    }
    /// <summary>
    /// Keeps the world state for one Falldown round and drives it frame by frame.
    /// </summary>
    public class Falldown : GameWorld
    {
        private PlatformManager _platforms;
        private SideWall _sideWall;
        private BallContainer _balls;
        private int  _roundsToWin;
        /// <summary>
        /// Extra camera offset added by GetYOffset; it is set to the jump a kill or respawn would
        /// cause and then eased back to 0 so the view does not snap.
        /// </summary>
        private tfloat _yOffsetOffset;
        private long _gameOverTimer;
        private bool _gameOver;
        
        /// <summary>
        /// True from a respawn until 30000000 clock units later, when the baseline platform is
        /// destroyed.
        /// </summary>
        private bool _respawning;
        private long _respawnTime;

        /// <summary>
        /// Offset value at the start of the frame, used to detect a sudden drop to 0 later in
        /// Update.
        /// </summary>
        private float _previousYOffsetOffset;

        private long _initialTime;

        private int _previousPlayerCount;

        /// <summary>
        /// World Y at the top of the view; Draw subtracts it from world positions, and balls whose
        /// bottom edge is above it are killed.
        /// </summary>
        public float YOffset { get; set; }
        private float _previousYOffset;
        /// <summary>
        /// Offsets from two and three frames back, drawn as faded background copies.
        /// </summary>
        private float _previousYOffset2;
        private float _previousYOffset3;
        /// <summary>
        /// Alpha for the score text drawn above balls; it rises to 1 on a respawn and falls back to
        /// 0 afterward.
        /// </summary>
        public tfloat Transparency { get; set; }
        private Color _transparentWall;
        private Color _transparentWall2;

        /// <summary>
        /// Set once the baseline platform has been configured for the current round so SpawnAgents
        /// does not configure it again each frame.
        /// </summary>
        public bool ConfiguringBaseline { get; set; }

        /// <summary>
        /// The options list runs from 1 to 7, so optionsIndex 0 needs one round won and
        /// optionsIndex 6 needs seven.
        /// </summary>
        public Falldown(bool demo,int optionsIndex,int randomSeed)
            : base(demo, optionsIndex, randomSeed)
        {
            Prompt = Phrase.RoundsToWin;
            Options = new Phrase[] { Phrase.Number1, Phrase.Number2, Phrase.Number3, Phrase.Number4, Phrase.Number5, Phrase.Number6, Phrase.Number7 };

            howToPlayPhrase = Phrase.FalldownDirections;
            howToPlayTextHeight = -3746.5f;

            _roundsToWin = optionsIndex + 1;

            if (!demo)
            {
                if (!Environment.CurrentlyPlayingMusic.Equals("falldown"))
                {
                    Environment.GetAudio().SongPlay("falldown");
                    Environment.CurrentlyPlayingMusic = "falldown";
                }

                Environment.InDemo = false;
                packet = new FalldownGameStatePacket(this);

                if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) Environment.GetGames().AddCountDownScreen();
            }

            gameTitle = GameTitle.Falldown;
            // Gravity points toward positive Y, so balls fall downward in screen terms and YOffset
            // grows as they descend.
            physicsSimulator = new PhysicsSimulator(new Vector2(0f, 500f));
            _balls = new BallContainer();
            Environment.GetPlayers(IsDemo()).ClearScores();
            Environment.GetPlayers(IsDemo()).SharedScreen = true;
            _respawning = false;
            ConfiguringBaseline = false;
            _respawnTime = GameClock.Now;

            YOffset = 500f;
            _yOffsetOffset = new tfloat(0f);
            _previousYOffset = 500f;
            _previousYOffset2 = 500f;
            _previousYOffset3 = 500f;

            // Balls are placed before the platform manager exists; _previousPlayerCount is read
            // afterward so the initial balls are not treated as a change.
            PlacePlayers();

            // Kept below long.MaxValue by the 15000000 that CheckForWin adds, so that sum cannot
            // overflow before a real time is stored.
            _gameOverTimer = long.MaxValue - 15000000;
            _gameOver = false;
            _platforms = new PlatformManager(physicsSimulator, random,IsDemo());
            _sideWall = new SideWall(physicsSimulator,IsDemo());
            _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;
            Transparency = new tfloat(0f);
            _transparentWall = new Color(1f, 1f, 1f, 0.5f);
            _transparentWall2 = new Color(1f, 1f, 1f, 0.3f);

            if (!demo)
            {
                Environment.GetPlayers(IsDemo()).SetBotWorlds(this);
            }

            // The clock restarts before _initialTime is read, so the 30000000 grace period in
            // CheckForWin starts here.
            GameClock.Reset();
            GameClock.Unpause();

            _initialTime = GameClock.Now;

            AIManager.Reset(_balls);
        }

        /// <summary>
        /// Besides the base reset, restarts the respawn clock and rebuilds AI ball selection and AI
        /// state from the current balls.
        /// </summary>
        public override void Reset(bool selfReset)
        {
 	        base.Reset(selfReset);
            _respawnTime = GameClock.Now;
            _balls.SetAIBalls();
            AIManager.Reset(_balls);
        }

        public PlatformManager Platforms
        {
            get { return _platforms; }
            set { _platforms = value; }
        }

        public BallContainer GetBallContainer()
        {
            return _balls;
        }

        /// <summary>
        /// Spreads 1 to 4 balls evenly across the width at Y 1100, at multiples of 1920 / (count +
        /// 1); with three players that gives 480, 960 and 1440. Other counts add no balls.
        /// </summary>
        private void PlacePlayers()
        {
            if (Environment.GetPlayers(IsDemo()).GetPlayers().Count == 1)
            {
                _balls.Add(physicsSimulator, new Vector2(960f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[0]);
            }
            if (Environment.GetPlayers(IsDemo()).GetPlayers().Count == 2)
            {
                _balls.Add(physicsSimulator, new Vector2(640f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[0]);
                _balls.Add(physicsSimulator, new Vector2(1280f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[1]);
            }
            if (Environment.GetPlayers(IsDemo()).GetPlayers().Count == 3)
            {
                _balls.Add(physicsSimulator, new Vector2(480f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[0]);
                _balls.Add(physicsSimulator, new Vector2(960f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[1]);
                _balls.Add(physicsSimulator, new Vector2(1440f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[2]);
            }
            if (Environment.GetPlayers(IsDemo()).GetPlayers().Count == 4)
            {
                _balls.Add(physicsSimulator, new Vector2(384f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[0]);
                _balls.Add(physicsSimulator, new Vector2(768f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[1]);
                _balls.Add(physicsSimulator, new Vector2(1152f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[2]);
                _balls.Add(physicsSimulator, new Vector2(1536f, 1100f), 37f, Environment.GetPlayers(IsDemo()).GetPlayers()[3]);

            }

            // Much lower drag than the tile game, so falling and sliding are not damped heavily.
            _balls.SetDrag(0.9f);
            _balls.SetFriction(0.6f);

            if (!IsDemo()) _balls.SetAIBalls();
        }

        /// <summary>
        /// The order matters: camera, pause, two physics half-steps, platforms and walls at the
        /// current offset, then input, clamping, kills, spawns and ownership. Fading, offset easing
        /// and history shifting follow.
        /// </summary>
        public override void Update()
        {
            _previousYOffsetOffset = _yOffsetOffset.Value;

            Environment.GetPlayers(IsDemo()).SetBotWorlds(this);

            if (_balls != null)
            {
                if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost || IsDemo())
                {
                    _balls.SetAIBalls();
                }
            }

            // Only the side that runs the simulation recomputes the camera here.
            if(Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost || IsDemo()){
                GetYOffset();
            }
            foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            {
                if(!p.GetController().Puppet && !float.IsNaN(p.GetController().Contains(ActionType.Pause)))
                {
                    Environment.GetGames().Pause();
                    break;
                }
            }

            // Two steps of 1/120 second are taken per frame instead of one 1/60 step, halving each
            // integration step.
            physicsSimulator.Update(1f / 120f);
            physicsSimulator.Update(1f / 120f);
            _balls.Update(physicsSimulator);

            _platforms.Update(physicsSimulator, random,YOffset);
            _sideWall.Update(YOffset);
            ControlAgents();
            MaintainAgents();
            KillAgents();
            SpawnAgents();
            
            OrganizePlayers(); 
            CheckForWin();

            Transparency.Update();
            // Once the score text has fully faded in during the 30000000 units after a respawn, it
            // starts fading back out.
            if (_respawning && _respawnTime + 30000000 >= GameClock.Now && Transparency.Value == 1f)
            {
                Transparency.GoTo(0f);
            }

            if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost || IsDemo())
            {
                _yOffsetOffset.Update();
            }
            // If the offset dropped straight to exactly 0 by more than 5 in one frame from a
            // nonzero value, the previous value is restored and YOffset recomputed, which avoids a
            // visible jump.
            if (Math.Abs(_yOffsetOffset.Value - _previousYOffsetOffset) > 5f && _yOffsetOffset.Value == 0f && _previousYOffsetOffset != 0f)
            {
                _yOffsetOffset.Value = _previousYOffsetOffset;
                GetYOffset();
            }

            // Shifts the history oldest first so each slot takes the value from the frame before.
            _previousYOffset3 = _previousYOffset2;
            _previousYOffset2 = _previousYOffset;
            _previousYOffset = YOffset;
            AIManager.Update(_balls, random);
            base.Update();
        }

        /// <summary>
        /// Unlike the tile game, only departures are handled: balls whose player left are removed
        /// unless that player is a bot, and no ball is added for a player who joins. Unowned balls
        /// are then offered a free player.
        /// </summary>
        private void OrganizePlayers()
        {
            if (_previousPlayerCount > Environment.GetPlayers(IsDemo()).GetPlayers().Count)
            {
                bool removed = false;
                // The scan restarts after each removal so enumeration never continues over a
                // modified collection.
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
            _previousPlayerCount = Environment.GetPlayers(IsDemo()).GetPlayers().Count;

            foreach (Ball b in _balls.GetBalls())
            {
                if (b.player == null || Environment.GetPlayers(IsDemo()).GetPlayer(b.player) == null)
                {
                    TryAssignPlayer(b);
                }
            }
        }

        /// <summary>
        /// Gives the ball the first listed player that no other ball holds; if all are held, the
        /// ball is left as it was.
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
        /// Demo worlds never end here. Otherwise, fewer than two players or balls ends the game
        /// after the grace period. Reaching the required round count starts a 15000000-unit timer,
        /// after which only the host or a game with no session calls GameOver.
        /// </summary>
        private void CheckForWin()
        {
            if (!IsDemo())
            {
                if (Environment.GetPlayers(IsDemo()).GetPlayers().Count < 2 || _balls.GetBalls().Count<2)
                {
                    if (GameClock.Now - _initialTime > 30000000)
                    {
                        Environment.GetGames().GameOver();
                    }
                }
                // The timer is stamped once, on the first frame some player reaches the round
                // count.
                if (!_gameOver)
                {
                    foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
                    {
                        if (p.Score >= _roundsToWin)
                        {
                            _gameOverTimer = GameClock.Now;
                            _gameOver = true;
                            break;
                        }
                    }
                }
                if (Environment.GetNetworkSession() == null||Environment.GetNetworkSession().IsHost)
                {
                    if (_gameOverTimer + 15000000 < GameClock.Now && _gameOver)
                    {
                        Environment.GetGames().GameOver();
                    }
                }
            }
        }

        /// <summary>
        /// Balls past X 50 or 1850 are pushed back inside by their radius and stopped. Then, if any
        /// two balls have centres closer than the square root of 20, one of them is killed; only
        /// the last pair found counts, so at most one ball dies per frame.
        /// </summary>
        private void MaintainAgents()
        {
            foreach (Ball b in _balls.GetBalls())
            {
                if (b.body.position.X < 50f)
                {
                    b.body.Position = new Vector2(51f + b.Radius, b.body.Position.Y);
                    b.body.LinearVelocity = Vector2.Zero;
                }
                else if (b.body.position.X > 1850f)
                {
                    b.body.Position = new Vector2(1849f - b.Radius, b.body.Position.Y);
                    b.body.LinearVelocity = Vector2.Zero;
                }
            }
            Ball overlapping = null;
            foreach (Ball b in _balls.GetBalls())
            {
                foreach (Ball o in _balls.GetBalls())
                {
                    if (!b.Equals(o) && VectorStatic.DistanceSquared(b.body.position, o.body.position) < 20f)
                    {
                        overlapping = o;
                    }
                }
            }
            if (overlapping != null)
            {
                overlapping.Kill();
            }
        }

        /// <summary>
        /// Runs only where the simulation is authoritative. A ball is killed when its bottom edge,
        /// Y + Radius, is above YOffset. For example, with YOffset 1900, a ball at Y 1000 with
        /// radius 37 has its bottom at 1037 and dies.
        /// </summary>
        private void KillAgents()
        {
            if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost || IsDemo())
            {

                bool killed = false;

                foreach (Ball b in _balls.GetBalls())
                {
                    if (b.Alive && b.body.position.Y + b.Radius < YOffset)
                    {
                        b.Kill();
                        killed = true;
                    }
                }
                // Removing a ball shifts the average GetYOffset uses, so the difference from the
                // old view is stored in the offset and eased to 0 instead of letting the camera
                // jump.
                if (killed)
                {
                    float previous = YOffset;
                    GetYOffset();
                    _yOffsetOffset.Value = previous - YOffset;
                    _yOffsetOffset.GoTo(0f, 3f);
                    GetYOffset();
                }
            }
        }

        /// <summary>
        /// While not respawning: once at most one ball is alive, the baseline is configured once.
        /// When no ball is alive, or the survivor gets within 200 units above the baseline or
        /// passes it, the survivor scores and dead balls respawn above it. While respawning, the
        /// baseline is removed after 30000000 clock units.
        /// </summary>
        private void SpawnAgents()
        {
            if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost || IsDemo())
            {
                if (!_respawning)
                {
                    int aliveCount = 0;
                    Ball survivor = null;
                    foreach (Ball b in _balls.GetBalls())
                    {
                        if (b.Alive)
                        {
                            survivor = b;
                            aliveCount++;
                        }
                    }
                    if (aliveCount <= 1)
                    {
                        if (!ConfiguringBaseline)
                        {
                            _platforms.ConfigureBaseline();
                            _platforms.Update(physicsSimulator, random, YOffset);
                            ConfiguringBaseline = true;
                        }
                        // A null survivor with aliveCount 1 cannot happen, so this branch fires on
                        // total wipeout or when the survivor reaches the baseline region.
                        if (aliveCount == 0 || survivor == null || survivor.body.position.Y + 200 > _platforms.GetBaselinePosition())
                        {
                            if (survivor != null && survivor.player != null)
                            {
                                survivor.player.Score+=1;
                            }

                            // Starting the respawn window here blocks this branch until the
                            // baseline has been destroyed.
                            _respawning = true;
                            _respawnTime = GameClock.Now;

                            // Fades the score text in so each ball shows its updated score.
                            Transparency.GoTo(1f,1f);

                            ConfiguringBaseline = false;

                            float[] xCoords = null;
                            int index = 0;

                            // Slot counts are one fewer than the player count, leaving room for
                            // the survivor; with 3 players, two slots at X 640 and 1280.
                            if (Environment.GetPlayers(IsDemo()).GetPlayers().Count <= 2)
                            {
                                xCoords = new float[] { 960f};
                            }
                            else if (Environment.GetPlayers(IsDemo()).GetPlayers().Count == 3)
                            {
                                xCoords = new float[] { 640f, 1280f};
                            }
                            else if (Environment.GetPlayers(IsDemo()).GetPlayers().Count == 4)
                            {
                                xCoords = new float[] { 480f, 960f, 1440f };
                            }

                            foreach (Ball b in _balls.GetBalls())
                            {
                                if (!b.Alive)
                                {
                                    b.Respawn(physicsSimulator);
                                    // Respawned balls beyond the slot count keep whatever position
                                    // Respawn left them at, though their velocity is still zeroed.
                                    if (index < xCoords.Length)
                                    {
                                        // Dead balls reappear 400 units above the survivor, or 400
                                        // units below the view top when nobody survived.
                                        if (survivor != null)
                                        {
                                            b.body.Position = new Vector2(xCoords[index++], survivor.body.position.Y - 400f);
                                        }
                                        else
                                        {
                                            b.body.Position = new Vector2(xCoords[index++], YOffset + 400f);
                                        }
                                    }
                                    b.body.LinearVelocity = Vector2.Zero;
                                }
                            }

                            // When the offset is mid-transition, a new tfloat replaces it so the
                            // ease restarts from the new difference instead of modifying the
                            // running one.
                            if (!_yOffsetOffset.Transitioning())
                            {
                                float previous = YOffset;
                                GetYOffset();
                                _yOffsetOffset.Value = previous - YOffset;
                                _yOffsetOffset.GoTo(0f, 3f);
                                GetYOffset();
                            }
                            else
                            {
                                float previous = YOffset;
                                GetYOffset();
                                _yOffsetOffset = new tfloat(previous - YOffset);
                                _yOffsetOffset.GoTo(0f, 3f);
                                GetYOffset();
                            }
                            // AI state is rebuilt because the set of live balls and their
                            // positions changed.
                            AIManager.Reset(_balls);
                        }
                    }
                }
                else
                {
                    // After 30000000 clock units, the baseline platform is removed and normal play
                    // resumes.
                    if (_respawnTime + 30000000 < GameClock.Now)
                    {
                        _platforms.DestroyBaseline(physicsSimulator);
                        _respawning = false;
                    }
                }
            }
        }

        /// <summary>
        /// Places the view top 600 units above the mean Y of live balls, plus the easing offset. If
        /// the lowest ball would then be more than 1100 below the top, the view moves down to keep
        /// it inside. With no live balls, YOffset is left unchanged.
        /// </summary>
        private void GetYOffset()
        {
            float sum = 0;
            int alive = 0;
            float max = float.MinValue;
            foreach (Ball b in _balls.GetBalls())
            {
                if (b.Alive)
                {
                    if (b.body.position.Y > max)
                    {
                        max = b.body.position.Y;
                    }

                    sum += b.body.position.Y;
                    alive++;
                }
            }

            if (alive == 0) return;
            

            // With balls at 1000 and 3000 and offset 0, this gives 2000 - 600 = 1400.
            YOffset = sum / alive - 600f + _yOffsetOffset.Value;

            // Continuing that example, 3000 > 1400 + 1100, so YOffset becomes 1900, and the higher
            // ball is killed on the next KillAgents.
            if (max > YOffset + 1100f)
            {
                YOffset = max - 1100f;
            }
        }

        /// <summary>
        /// Only live balls are steered, and only horizontally; vertical motion comes from gravity
        /// and platforms.
        /// </summary>
        private void ControlAgents()
        {
            foreach (Player p in Environment.GetPlayers(IsDemo()).GetPlayers())
            {
                if (_balls != null && _balls.GetBall(p) != null && _balls.GetBall(p).Alive)
                {
                    float xMove = p.GetController().Contains(ActionType.MoveHorizontal);
                    if (float.IsNaN(xMove))
                    {
                        xMove = 0f;
                    }
                    _balls.GetBall(p).body.ApplyForce((95500f) * new Vector2(xMove, 0f));
                }
            }
        }
  
        /// <summary>
        /// The background repeats every 2084 units, so two copies are drawn 2084 apart at the
        /// offset modulo 2084. YOffset 2500 gives 416, so copies sit at -416 and 1668. Negative
        /// offsets keep their sign under C# %.
        /// </summary>
        public override void Draw()
        {
            Drawer.Draw(IsDemo()?WorldWindow.GetDemoScreenWindow():WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.FalldownBackground), new Vector2(0f, -((int)YOffset % 2084)), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            Drawer.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.FalldownBackground), new Vector2(0f, -((int)YOffset % 2084) + 2084), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

            // Copies at the offsets from two and three frames back are drawn with alpha 0.5 and
            // 0.3, trailing behind the current background.
            Drawer.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.FalldownBackground), new Vector2(0f, -((int)_previousYOffset2 % 2084)), null, _transparentWall, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            Drawer.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.FalldownBackground), new Vector2(0f, -((int)_previousYOffset2 % 2084) + 2084), null, _transparentWall, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            Drawer.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.FalldownBackground), new Vector2(0f, -((int)_previousYOffset3 % 2084)), null, _transparentWall2, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            Drawer.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.FalldownBackground), new Vector2(0f, -((int)_previousYOffset3 % 2084) + 2084), null, _transparentWall2, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

            _balls.Draw(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), YOffset);

            _platforms.Draw(YOffset); 
            _sideWall.Draw(YOffset);

            // Each ball's score is drawn 110 units above it in view space, tinted with the
            // player's colour and the current Transparency as alpha.
            foreach (Ball b in _balls.GetBalls())
            {
                Drawer.DrawString(IsDemo() ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), b.player.Score.ToString(), new Vector2(b.body.position.X - 20f, b.body.position.Y - 110f - YOffset), new Color(b.player.color, Transparency.Value), 0f, Vector2.Zero, Vector2.One * 0.25f, SpriteEffects.None, 1f);
            }
            base.Draw();
        }
    }
