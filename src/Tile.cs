/*
 * Tracks one capturable hexagon tile, whose physics geom starts with collisions off and with no
 * owner. Update hands the tile to a player whose balls alone touch it and shortens its countdown;
 * once that countdown runs out and no ball remains on it, collisions turn on and the bolts
 * animate. IsContested and GetTimeRemaining read the same timers. Draw tints the border by owner
 * and fills a dark overlay as time passes.
 */
using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

class Tile
{
    #region Member Variables

    private bool _locked;
    private float _width;
    private Geom _geom;
    private Body _body;
    /// <summary>
    /// Countdown length in units of 10,000,000 GameClock ticks. It starts at tileResetTime and
    /// drops by one per capture, so a tile starting at 5 waits 4 units after its first capture.
    /// </summary>
    private int _lastResetValue;
    private long _lastResetTime;
    private int _tileResetTime;
    private Player _player;
    private tfloat _boltRotation;

    /// <summary>
    /// 85,000,000 ticks, which is 8.5 of the countdown's 10,000,000-tick units.
    /// </summary>
    private const long _resetLeniency = 85000000;
    /// <summary>
    /// Static, so any capture or Reset on any tile moves it forward.
    /// </summary>
    private static long _lastOverallResetTime;

    /// <summary>
    /// Offsets of length about 50, spaced 60 degrees apart; with their negatives they give six
    /// hexagon corners around the centre bolt.
    /// </summary>
    private static Vector2 _bolt1, _bolt2, _bolt3;
    private static Color _halfBlack;

    #endregion

    #region Constructor

    public Tile(PhysicsSimulator physicsSimulator, Vector2 position, float width, int tileResetTime)
    {
        _bolt1 = new Vector2(50, 0);
        _bolt2 = new Vector2(25, 43.3f);
        _bolt3 = new Vector2(25, -43.3f);
        _halfBlack = new Color(Color.Black, .5f);

        _tileResetTime = tileResetTime;
        _width = width;
        _body = BodyFactory.Instance.CreateCircleBody(physicsSimulator, width / 2, 100000.0f);
        _body.isStatic = true;
        _body.position = position;
        // Six edges make the collision outline a hexagon.
        _geom = GeomFactory.Instance.CreateCircleGeom(physicsSimulator, _body, width / 2, 6, 0);
        _boltRotation = new tfloat(0);

        Reset();
    }

    #endregion

    #region Properties

    public bool IsLocked
    {
        get { return _locked; }
        set { _locked = value; }
    }

    public int LastResetValue
    {
        get { return _lastResetValue; }
        set { _lastResetValue = value; }
    }

    public long LastResetTime
    {
        get { return _lastResetTime; }
        set { _lastResetTime = value; }
    }

    #endregion

    #region Methods

    public Body GetBody()
    {
        return _body;
    }

    public Geom GetGeom()
    {
        return _geom;
    }

    public float GetWidth()
    {
        return _width;
    }

    public Player player
    {
        get { return _player; }
        set { _player = value; }
    }

    /// <summary>
    /// Only turns collisions off; _locked and the owner stay, so Update may turn collisions back on
    /// once the tile is clear.
    /// </summary>
    public void ForceUnlocked() { _geom.CollisionEnabled = false; }

    public void Reset()
    {
        _geom.CollisionEnabled = false;
        _locked = false;
        _lastResetValue = _tileResetTime;
        _lastResetTime = GameClock.Now;
        _lastOverallResetTime = GameClock.Now;
        _boltRotation = new tfloat(0);
        _player = null;
    }

    public int GetLastResetValue() { return _lastResetValue; }

    public long GetLastResetTimeDifference() { return GameClock.Now - _lastResetTime; }

    /// <summary>
    /// True if no tile anywhere has been captured or reset for more than _resetLeniency ticks, or
    /// if an owner's countdown has run out, or, when there is no owner, if the tile is locked or
    /// collidable.
    /// </summary>
    public bool IsContested(BallContainer balls)
    {
        if (_lastOverallResetTime + _resetLeniency < GameClock.Now)
            return true;
        if (player != null)
            return GameClock.Now - _lastResetTime > _lastResetValue * 10000000;

        return _geom.CollisionEnabled || _locked;
    }

    public float GetTimeRemaining()
    {
        // Remaining ticks divided by 6,000,000, floored at zero: a value of 4 with 10,000,000
        // ticks elapsed gives (40,000,000 - 10,000,000) / 6,000,000 = 5.
        return MathHelper.Clamp((_lastResetValue * 10000000 - (GameClock.Now - _lastResetTime)) / 6000000f, 0, float.MaxValue);
    }

    /// <summary>
	/// Controls automated deciding of when to lock the tile
	/// </summary>
	public void Update(BallContainer balls)
    {
        // stay unlocked until enough time elapses
        if (GameClock.Now - _lastResetTime > _lastResetValue * 10000000 && player != null)
        {
            _locked = true;
        }

        if (!_locked)
        {
            // stay unlocked until all shapes are off platform
            foreach (Ball ball in balls.GetBalls())
            {
                if (_geom.Collide(ball.geom))
                {
                    // The owner's balls are skipped, so standing on your own tile never restarts
                    // its countdown.
                    if (_player == null || !_player.IsPlayer(ball.player))
                    {
                        bool blocked = false;
                        // Any touching ball of another player blocks the capture, so a tile shared
                        // by two players keeps its current owner.
                        foreach (Ball otherBall in balls.GetBalls())
                        {
                            if (!ball.player.IsPlayer(otherBall.player) && _geom.Collide(otherBall.geom))
                            {
                                blocked = true;
                                break;
                            }
                        }
                        if (!blocked)
                        {
                            Environment.GetAudio().PlaySound(SoundType.TileCapture, .25f);

                            // priority claims first come first serve
                            _player = ball.player;
                            // Each capture shortens the next countdown, and resetting the
                            // timestamps below starts that countdown now.
                            _lastResetValue--;
                            _lastResetTime = GameClock.Now;
                            _lastOverallResetTime = GameClock.Now;

                            // No later ball could claim the tile this frame, because it would
                            // either belong to the new owner or have blocked this capture.
                            break;
                        }

                    }
                }
            }
        }
        else
        {
            #region Locking and Unlocking Tiles

            // wait until X time elapses (X is determined by _lastResetValue) THEN
            // wait until all balls are off platform
            // then lock the platform
            if (!_geom.CollisionEnabled && player != null)
            {
                // Collisions are enabled only when no ball at all overlaps the geom.
                bool occupied = false;
                foreach (Ball ball in balls.GetBalls())
                {
                    if (_geom.Collide(ball.geom))
                    {
                        occupied = true;
                        break;
                    }
                }
                if (!occupied)
                {
                    _geom.CollisionEnabled = true;
                    // Animates toward about one full turn in radians. Draw also uses this value as
                    // the bolt scale, so the bolts grow while they turn.
                    _boltRotation.GoTo(6.2831f);
                    Environment.GetAudio().PlaySound(SoundType.TileLock, .4f);
                }
            }
            #endregion
        }

        _boltRotation.Update();
    }

    public void Draw(WorldWindow window)
    {
        #region Draw 8px thick border

        Drawer.Draw(window, TextureStatic.Get(ImageType.Hexagon),
            _body.position,
            null,
            _player == null ? Color.White : _player.color,
            0.0f,
            VectorStatic.V_196_169, // half the original png image
            _width / 392f,
            SpriteEffects.None,
            .000003f);

        #endregion

        #region Draw Fill

        // p is the elapsed fraction of the countdown, from 0 to 1, with a guard against a zero
        // countdown. It stays 1 once collisions are on.
        float p = 1;

        if (!_geom.CollisionEnabled)
        {
            if (_lastResetValue != 0)
            {
                p = MathHelper.Clamp((GameClock.Now - _lastResetTime) / (_lastResetValue * 10000000f), 0, 1);
            }
        }
        else
        {
            // Each channel is averaged with 255 to give a lighter owner colour: red 100 gives
            // 177.5, stored as 177.
            Color boltColor = _player == null ? Color.White : new Color((byte)((_player.color.R + 255) / 2f), (byte)((_player.color.G + 255) / 2f), (byte)((_player.color.B + 255) / 2f), (byte)255);

            // The centre bolt plus six corners are all scaled by the animated value, so at value 0
            // they have zero size.
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position + _bolt1, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position - _bolt1, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position + _bolt2, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position - _bolt2, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position + _bolt3, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);
            Drawer.Draw(window, TextureStatic.Get(ImageType.Bolt), _body.position - _bolt3, null, boltColor, _boltRotation.Value,
                VectorStatic.V_42_39, _width / 2463 * _boltRotation.Value, SpriteEffects.None, .000003f);

        }

        if (_player != null)
        {
            // The overlay grows upward with p. The source strip is the lower p share of a band
            // width*0.431 high, and it is shifted down by the unfilled part of width/6; at p 0
            // nothing is drawn.
            Drawer.Draw(window, TextureStatic.Get(ImageType.Hexagon),
                _body.position + new Vector2(0, (_width / 6) - (int)(p * (_width / 6))),
                new Rectangle(0, (int)(_width * .431) - (int)(p * (_width * .431)), 392, (int)(p * (_width * .431))),
                _halfBlack,
                0.0f,
                VectorStatic.V_196_169,
                _width / 392f,
                SpriteEffects.None,
                .000004f);
        }
        #endregion
    }

    #endregion
};
