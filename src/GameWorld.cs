using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// Base class for the different worlds, both menus and minigames.
/// </summary>
public class GameWorld
{
    private PhysicsSimulator _physics;
    private GameTitle _gameTitle;
    private Random _random;
    /// <summary>
    /// Zero means no seed has been chosen yet, so CreateRandom takes one from the clock; any other
    /// value is reused, and the same seed gives the same random sequence.
    /// </summary>
    private int _randomSeed;
    private bool _disposed;
    private bool _fadingOut;
    private GameStatePacket _packet;

    private bool _isDemo;
    private Phrase _prompt;
    private Phrase[] _options;
    private int _optionsIndex;
    /// <summary>
    /// Vertical position of the how-to-play text in demo mode; Update, Draw and Reset use it. It is
    /// created only in demo worlds or by Reset(false).
    /// </summary>
    private tfloat _howToPlayOffset;
    public Phrase howToPlayPhrase { get; set; }
    public float howToPlayTextHeight { get; set; }

    /// <summary>
    /// With no seed argument, _randomSeed is still zero when CreateRandom runs, so the generator is
    /// seeded from the time of day.
    /// </summary>
    public GameWorld(bool demo, int optionsIndex)
    {
        CreateRandom();
        _disposed = false;
        _fadingOut = false;
        _packet = new GameStatePacket(this);

        // Bots are reset in the player set chosen by the demo flag, so a demo world and a real
        // game each start from fresh bot state.
        Environment.GetPlayers(demo).ResetBots();

        _isDemo = demo;
        _optionsIndex = optionsIndex;
        // Demo worlds start the how-to-play text at 2000, the same point Update and Reset return
        // it to.
        if (demo)
        { _howToPlayOffset = new tfloat(2000f); }
    }
    public GameWorld(bool demo, int optionsIndex, int randomSeed)
    {
        // The seed is stored before CreateRandom so it is used as given; passing zero still falls
        // back to the clock.
        _randomSeed = randomSeed;
        CreateRandom();
        _disposed = false;
        _fadingOut = false;
        _packet = new GameStatePacket(this);

        Environment.GetPlayers(demo).ResetBots();

        _isDemo = demo;
        _optionsIndex = optionsIndex;
        if (demo)
        { _howToPlayOffset = new tfloat(2000f); }
    }

    public Phrase Prompt { get { return _prompt; } set { _prompt = value; } }
    public Phrase[] Options { get { return _options; } set { _options = value; } }
    public int OptionsIndex { get { return _optionsIndex; } set { _optionsIndex = value; } }
    public GameStatePacket packet { get { return _packet; } set { _packet = value; } }
    public bool IsDemo() { return _isDemo; }

    /// <summary>
    /// Returns the seed actually used, so a caller can record it and build another world with the
    /// same sequence. Calling it again rebuilds the generator from the stored seed, which restarts
    /// the sequence.
    /// </summary>
    public int CreateRandom()
    {
        if (_randomSeed == 0)
        { _randomSeed = (int)DateTime.UtcNow.TimeOfDay.TotalMilliseconds; }
        _random = new Random(_randomSeed);
        return _randomSeed;
    }
    public int Seed { get { return _randomSeed; } set { _randomSeed = value; } }

    public GameTitle gameTitle { get { return _gameTitle; } set { _gameTitle = value; } }
    public bool Disposed { get { return _disposed; } set { _disposed = value; } }
    public PhysicsSimulator physicsSimulator { get { return _physics; } set { _physics = value; } }
    public Random random { get { return _random; } }
    public bool FadingOut { get { return _fadingOut; } set { _fadingOut = value; } }
    /// <summary>
    /// Maps the title to a one-byte code. Any title not listed, including TitleScreen itself, gives
    /// 8.
    /// </summary>
    public byte GetGameType()
    {
        switch (_gameTitle)
        {
            case GameTitle.Annex:               return 0;
            case GameTitle.Falldown:            return 1;
            case GameTitle.Gravitation:         return 2;
            case GameTitle.Labyrinth:           return 3;
            case GameTitle.CountDownScreen:     return 4;
            case GameTitle.GameOverScreen:      return 5;
            case GameTitle.PartyScreen:         return 6;
            case GameTitle.PauseScreen:         return 7;
            case GameTitle.TitleScreen:         return 8;
            default:                            return 8;
        }
    }

    public virtual void Update()
    {
        if (IsDemo())
        {  
            // When the text has finished moving, it is put back at 2000 and sent toward
            // howToPlayTextHeight again, so the text keeps scrolling in a loop.
            if (!_howToPlayOffset.Transitioning())
            {
                _howToPlayOffset.Value = 2000f;
                // The second argument grows with the distance. For a height of -1000 it is 30 *
                // 1000 / 5000 = 6, and for 0 it is 0.
                _howToPlayOffset.GoTo(howToPlayTextHeight, 30f * Math.Abs(howToPlayTextHeight) / 5000f);
            }
            _howToPlayOffset.Update();
        }
    }

    public virtual void Draw()
    {
        if (IsDemo())
        {
            // The how-to-play text is drawn in the demo screen window at x = 100, with y taken
            // from the moving offset. The banner and preview label below are drawn in the
            // full-screen window instead.
            Drawer.DrawString(WorldWindow.GetDemoScreenWindow(),
                Environment.gameText.Text(howToPlayPhrase),
                new Vector2(100f, _howToPlayOffset.Value),
                Color.White,
                0f,
                Vector2.Zero,
                VectorStatic.V_p5,
                SpriteEffects.None,
                1f);

            string previewText = Environment.gameText.Text(Phrase.Preview);
            bool dashUnavailable = false;

            // In trial mode, the Gravitation and Labyrinth demos append the dash-not-available
            // phrase to the label. They draw their own banner, with a different scale and side
            // positions, in place of the default one.
            if (Guide.IsTrialMode)
            {
                if (Environment.currentDemo == GameTitle.Gravitation || Environment.currentDemo == GameTitle.Labyrinth)
                {
                    dashUnavailable = true;
                    previewText += Environment.gameText.Text(Phrase.DashNotAvailable);

                    // The centre gradient is rotated a quarter turn (PI / 2). The two side pieces
                    // that follow use the same texture, and the second is flipped horizontally to
                    // mirror the first.
                    Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                       TextureStatic.Get(ImageType.BlueGradient),
                       VectorStatic.V_1344_780,
                       null,
                       Color.White,
                       (float)(Math.PI / 2),
                       VectorStatic.V_3_12p5,
                       VectorStatic.V_6p8_29,
                       SpriteEffects.None,
                       1f);

                    Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                        TextureStatic.Get(ImageType.BlueGradientSide2),
                        VectorStatic.V_962_780,
                        null,
                        Color.White,
                        0f,
                        VectorStatic.V_30,
                        VectorStatic.V_p68,
                        SpriteEffects.None,
                        1f);

                    Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                        TextureStatic.Get(ImageType.BlueGradientSide2),
                        VectorStatic.V_1726_780,
                        null,
                        Color.White,
                        0f,
                        VectorStatic.V_30,
                        VectorStatic.V_p68,
                        SpriteEffects.FlipHorizontally,
                        1f);
                }
            }

            // The default banner is drawn only when the trial-mode banner was not, so exactly one
            // of the two appears.
            if (!dashUnavailable)
            {
                Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                            TextureStatic.Get(ImageType.BlueGradient),
                            VectorStatic.V_1344_780,
                            null,
                            Color.White,
                            (float)(Math.PI / 2),
                            VectorStatic.V_3_12p5,
                            VectorStatic.V_6p8_7,
                            SpriteEffects.None,
                            1f);

                Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                    TextureStatic.Get(ImageType.BlueGradientSide2),
                    VectorStatic.V_1237_780,
                    null,
                    Color.White,
                    0f,
                    VectorStatic.V_30,
                    VectorStatic.V_p68,
                    SpriteEffects.None,
                    1f);

                Drawer.Draw(WorldWindow.GetFullScreenWindow(),
                    TextureStatic.Get(ImageType.BlueGradientSide2),
                    VectorStatic.V_1451_780,
                    null,
                    Color.White,
                    0f,
                    VectorStatic.V_30,
                    VectorStatic.V_p68,
                    SpriteEffects.FlipHorizontally,
                    1f);
            }

            Drawer.DrawString(WorldWindow.GetFullScreenWindow(),
                previewText,
                Drawer.GetCenter(previewText, 0.14f) + VectorStatic.V_384_188,
                Color.White,
                0f,
                Vector2.Zero,
                VectorStatic.V_p14,
                SpriteEffects.None,
                1f);
        }
    }

    /// <summary>
    /// A self reset leaves the scroll running. Any other reset builds a new offset at 2000 and
    /// starts the move at once, so the text begins again from 2000.
    /// </summary>
    public virtual void Reset(bool selfReset)
    {
        if (!selfReset)
        {
            _howToPlayOffset = new tfloat(2000f); 
            _howToPlayOffset.GoTo(howToPlayTextHeight, 30f * Math.Abs(howToPlayTextHeight) / 5000f);
        }
    }
}
