/*
 * Defines rectangular screen regions (full screen, the demo panel, halves and quarters of the back
 * buffer) and the viewports drawn into them, and can animate one region into another. Static
 * factories compute the full-screen and demo windows once from the back-buffer and display sizes
 * and cache them, while GetWindowResolution turns a WindowPosition into pixels. During
 * ScaleToTarget, called once per frame, a snapshot of the starting state is blended toward a
 * target by a running fraction. The rectangle, layer depth, origin and rotation are blended, and
 * SetViewport then copies the rectangle into the viewport.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class WorldWindow
{
    /// <summary>
    /// The live region, not a fixed default: ScaleToTarget, MakeEquals, SetWindow and the
    /// windowPosition setter all overwrite it, and SetViewport copies it into _viewport.
    /// </summary>
    private Rectangle _defaultWindowResolution;
    private Color _color;
    private float _rotation;
    private Vector2 _origin;
    private float _layerDepth;
       //whether or not the resolution stays the same
    private bool _fixedResolution;
        //if true, the default values will be defined from the window position
    private WindowPosition _windowPosition;
        //the GraphicsDevice's window
    private Viewport _viewport;
        //for transitioning to another WorldWindow
    private WorldWindow _previous;
    /// <summary>
    /// True from the first ScaleToTarget call toward a different window until the target is
    /// reached; while true, _previous and _incrementTally keep the starting point of the blend.
    /// </summary>
    private bool _isTransitioning;
    /// <summary>
    /// Fraction of the transition done so far, from 0 up to just under 1; a step that would reach 1
    /// snaps to the target instead.
    /// </summary>
    private float _incrementTally;

    /// <summary>
    /// Lazily built caches; the windows and rectangles are computed on first request and never
    /// recomputed, so a later back-buffer change isn't reflected.
    /// </summary>
    private static WorldWindow _fullScreen;
    private static Rectangle _fullScreenRectangle;
    private static WorldWindow _demoScreen;
    private static Rectangle _demoScreenRectangle;
   
	public WorldWindow(Rectangle defaultWindowResolution, Color color, float rotation, Vector2 origin,
        float layerDepth, bool hasFixedResolution)
	{
        _defaultWindowResolution = defaultWindowResolution;
        _color = color;
        _rotation = rotation;
        _origin = origin;
        _layerDepth = layerDepth;
        _fixedResolution = hasFixedResolution;
        _windowPosition = WindowPosition.Unspecified;
        _isTransitioning = false;
            //i think we shouldn't have "_previous = null;" because _previous.ScaleToTarget(target, increment)
        _previous = this;
        _incrementTally = 0;
        // Starts empty; it only receives the region's numbers when SetViewport runs or a static
        // factory fills it.
        _viewport = new Viewport();
	}

    //Overloaded constructor for WindowPosition enum in the first place
	public WorldWindow(WindowPosition windowPosition, Color color, float rotation, Vector2 origin,
        float layerDepth, bool hasFixedResolution)
	{
        _fixedResolution = hasFixedResolution;
        // _fixedResolution is assigned first because GetWindowResolution reads it for the centre
        // positions.
        _defaultWindowResolution = GetWindowResolution(windowPosition, _fixedResolution);
        _color = color;
        _rotation = rotation;
        _origin = origin;
        _layerDepth = layerDepth;
        _windowPosition = windowPosition;
        _isTransitioning = false;
        _previous = this;
        _incrementTally = 0;
        _viewport = new Viewport();
	}

    public static Rectangle GetFullScreenRectangle()
    {
        // A default Rectangle has zero size, which marks the cache as not yet filled; it is then
        // set to the 1920 by 1200 reference layout.
        if (_fullScreenRectangle.Width == 0 || _fullScreenRectangle.Height == 0)
        {
            _fullScreenRectangle = new Rectangle(0, 0, 1920, 1200);
        }
        return _fullScreenRectangle;
    }

    public static WorldWindow GetFullScreenWindow()
    {
        if (_fullScreen == null)
        {
            // Region and viewport both span the preferred back buffer from the origin.
            _fullScreen = new WorldWindow(GetWindowResolution(WindowPosition.Fullscreen, true), Color.White, 0, Vector2.Zero, 1, true);
            _fullScreen._viewport = new Viewport();
            _fullScreen._viewport.X = 0;
            _fullScreen._viewport.Y = 0;
            _fullScreen._viewport.Width = Environment.GetGraphics().PreferredBackBufferWidth;
            _fullScreen._viewport.Height = Environment.GetGraphics().PreferredBackBufferHeight;
        }
        return _fullScreen;
    }
    public static WorldWindow GetDemoScreenWindow()
    {
        if (_demoScreen == null)
        {
            if (!Is1080())
            {
                _demoScreen = new WorldWindow(GetWindowResolution(WindowPosition.DemoScreen, true), Color.White, 0, Vector2.Zero, 1, true);
                // Below the 1920 by 1200 reference size, the demo panel's reference coordinates
                // (864, 200, 960, 600) are multiplied by Drawer.GetRatio of the full-screen
                // window.
                _demoScreen._viewport.X = (int)(864 * Drawer.GetRatio(WorldWindow.GetFullScreenWindow()));
                _demoScreen._viewport.Y = (int)(200 * Drawer.GetRatio(WorldWindow.GetFullScreenWindow()));
                _demoScreen._viewport.Width = (int)(960 * Drawer.GetRatio(WorldWindow.GetFullScreenWindow()));
                _demoScreen._viewport.Height = (int)(600 * Drawer.GetRatio(WorldWindow.GetFullScreenWindow()));
            }
            else
            {
                _demoScreen = new WorldWindow(GetWindowResolution(WindowPosition.DemoScreen, true), Color.White, 0, Vector2.Zero, 1, true);
                _demoScreen._viewport = new Viewport();
                // At or above the reference size, the panel is taken from the display mode: 45%
                // across, a sixth down (1.6/9.6), half the width and half the height (1.6/3.2);
                // for 2560 by 1440 that gives 1152, 240, 1280, 720.
                _demoScreen._viewport.X = (int)(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width * 0.45f);
                _demoScreen._viewport.Y = (int)(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height * 1.6f / 9.6f);
                _demoScreen._viewport.Width = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width / 2;
                _demoScreen._viewport.Height = (int)(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height * 1.6f / 3.2f);
            }
        }
        return _demoScreen;
    }
    public static bool Is1080()
    {
        float ratio = 0; //Calculates the biggest shrink ratio.
        // A buffer wider than 16:10 is limited by its height, otherwise by its width; for example
        // 1920 by 1080 is wider than 1728, so the ratio is 1080/1200 = 0.9 and the result is
        // false.
        if (Environment.GetGraphics().PreferredBackBufferWidth > Environment.GetGraphics().PreferredBackBufferHeight * 1.6f)
        {//Scale by height if AR is too high.
            ratio = Environment.GetGraphics().PreferredBackBufferHeight / (1200f);
        }
        else
        {//Scale by width otherwise.
            ratio = Environment.GetGraphics().PreferredBackBufferWidth / (1920f);
        }
        return ratio >= 1;
       
    }
    public static int GetAbsoluteHeight()
    {
        // When Is1080 is true, the display mode's height is used instead of the back buffer's.
        return Is1080() ? GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height :
                Environment.GetGraphics().PreferredBackBufferHeight;
    }
    public static Rectangle GetDemoScreenRectangle()
    {
        if (_demoScreenRectangle.Width == 0 || _demoScreenRectangle.Height == 0)
        {
            // Same lazy fill as the full-screen rectangle, with the fixed demo rectangle.
            _demoScreenRectangle = new Rectangle(865, 201, 958, 598);
        }
        return _demoScreenRectangle;
    }
    private static Rectangle GetWindowResolution(WindowPosition windowPosition, bool fixedResolution)
    {
        // Quarters take half the back-buffer width and half of GetAbsoluteHeight, offset by those
        // halves for the right and bottom positions.
        if (windowPosition == WindowPosition.TopLeft)
        {
            return new Rectangle(0, 0, Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2);
        }
        if (windowPosition == WindowPosition.TopRight)
        {
            return new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 2, 0, Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2);
        }
        if (windowPosition == WindowPosition.BottomLeft)
        {
            return new Rectangle(0, GetAbsoluteHeight() / 2, Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2);
        }
        if (windowPosition == WindowPosition.BottomRight)
        {
            return new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2, Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2);
        }
        if (windowPosition == WindowPosition.DemoScreen)
        {
            // Ninth twentieth across, a sixth down, half size; a 1920 by 1200 buffer gives (864,
            // 200, 960, 600).
            return new Rectangle((int)(Environment.GetGraphics().PreferredBackBufferWidth / 20f * 9f), (int)(Environment.GetGraphics().PreferredBackBufferHeight / 6f), (int)(Environment.GetGraphics().PreferredBackBufferWidth / 2f), (int)(Environment.GetGraphics().PreferredBackBufferHeight / 2f));
        }

        if (windowPosition == WindowPosition.TopCenter)
        {
            // With a fixed resolution the centre strips keep the half width of a quarter and are
            // shifted in by a quarter; otherwise they span the full width.
            if (fixedResolution)
            {
                return new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 4, 0, Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2);
            }
            return new Rectangle(0, 0, Environment.GetGraphics().PreferredBackBufferWidth, GetAbsoluteHeight() / 2);
        }
        if (windowPosition == WindowPosition.BottomCenter)
        {
            if (fixedResolution)
            {
                return new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 4, GetAbsoluteHeight() / 2, Environment.GetGraphics().PreferredBackBufferWidth / 2, GetAbsoluteHeight() / 2);
            }
            return new Rectangle(0, GetAbsoluteHeight() / 2, Environment.GetGraphics().PreferredBackBufferWidth, GetAbsoluteHeight() / 2);
        }
        // Fullscreen, Unspecified and any other position fall through to the whole back buffer.
        return new Rectangle(0, 0, Environment.GetGraphics().PreferredBackBufferWidth, Environment.GetGraphics().PreferredBackBufferHeight);
    }
    /// <summary>
    /// Changes only the region; the viewport keeps its old numbers until SetViewport is called.
    /// </summary>
    public void SetWindow(int x, int y, int w, int h)
    {
        _defaultWindowResolution.X = x;
        _defaultWindowResolution.Y = y;
        _defaultWindowResolution.Width = w;
        _defaultWindowResolution.Height = h;
    }
    public Viewport GetViewport()
    {
        return _viewport;
    }
    public Rectangle DefaultWindowResolution
    {
        get
        {
            return _defaultWindowResolution;
        }
        set
        {
            this._defaultWindowResolution = value;
        }
    }
    public Color color
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
        }
    }
    public float Rotation
    {
        get
        {
            return _rotation;
        }
        set
        {
            _rotation = value;
        }
    }
    public Vector2 Origin
    {
        get
        {
            return _origin;
        }
        set
        {
            _origin = value;
        }
    }
    public float LayerDepth
    {
        get
        {
            return _layerDepth;
        }
        set
        {
            _layerDepth = value;
        }
    }
    public bool HasFixedResolution
    {
        get
        {
            return _fixedResolution;
        }
        set
        {
            _fixedResolution = value;
        }
    }
    public WindowPosition windowPosition
    {
        get
        {
            return _windowPosition;
        }
        set
        {
            _windowPosition = value;
            // The rectangle is recomputed with the current _fixedResolution, so set
            // HasFixedResolution before windowPosition when changing both.
            _defaultWindowResolution = GetWindowResolution(_windowPosition, _fixedResolution);
        }
    }
    /// <summary>
    /// Meant to be called every frame with the same target: each call advances the blend by
    /// increment, so an increment of 0.25 reaches the target on the fourth call.
    /// </summary>
    public void ScaleToTarget(WorldWindow target, float increment)
    {
        // When this window already matches the target, any transition in progress is ended without
        // changes.
        if (this.Equals(target))
        {
            _isTransitioning = false;
            return;
        }
        if (!_isTransitioning)
        {
            // The snapshot is taken only once per transition, so each step blends from the
            // starting state rather than compounding from the previous step.
            _previous = new WorldWindow(_defaultWindowResolution, _color, _rotation, _origin,
                        _layerDepth, _fixedResolution);
            _isTransitioning = true;
            _incrementTally = 0;
        }
        // The last step copies the target exactly instead of blending, so integer rounding can't
        // leave the region a pixel short.
        if (increment + _incrementTally >= 1)
        {
            _isTransitioning = false;
            MakeEquals(target);
            return;
        }
        _incrementTally += increment;

        // Linear blend from the snapshot; with a snapshot X of 0, a target X of 960 and increment
        // 0.25, the calls give 240, 480, 720 and then snap to 960.
        _defaultWindowResolution.X = (int)(_previous.DefaultWindowResolution.X +
                            _incrementTally * (target.DefaultWindowResolution.X 
                            - _previous.DefaultWindowResolution.X));
        _defaultWindowResolution.Y = (int)(_previous.DefaultWindowResolution.Y +
                            _incrementTally * (target.DefaultWindowResolution.Y 
                            - _previous.DefaultWindowResolution.Y));
        _defaultWindowResolution.Width = (int)(_previous.DefaultWindowResolution.Width +
                            _incrementTally * (target.DefaultWindowResolution.Width 
                            - _previous.DefaultWindowResolution.Width));
        _defaultWindowResolution.Height = (int)(_previous.DefaultWindowResolution.Height +
                            _incrementTally * (target.DefaultWindowResolution.Height 
                            - _previous.DefaultWindowResolution.Height));
        // Colour isn't blended here; MakeEquals copies it only at the end.
        _layerDepth = _previous.LayerDepth +_incrementTally * (target.LayerDepth - _previous.LayerDepth);
        _origin.X = _previous.Origin.X +_incrementTally * (target.Origin.X - _previous.Origin.X);
        _origin.Y = _previous.Origin.Y +_incrementTally * (target.Origin.Y - _previous.Origin.Y);
        _rotation = _previous.Rotation +_incrementTally * (target.Rotation - _previous.Rotation);
        // The viewport follows the blended rectangle on every step.
        SetViewport();
    }

    private void MakeEquals(WorldWindow target)
    {
        _color = target.color;
        _defaultWindowResolution = target.DefaultWindowResolution;
        _layerDepth= target.LayerDepth;
        _origin = target.Origin;
        _rotation = target.Rotation;
        SetViewport();
    }

    /// <summary>
    /// Compares colour, region, layer depth, origin and rotation only; the fixed-resolution flag
    /// and window position aren't part of the match.
    /// </summary>
    public bool Equals(WorldWindow toCompare)
    {
        if (toCompare.color.Equals(_color) &&
            toCompare.DefaultWindowResolution.Equals(_defaultWindowResolution) &&
            toCompare.LayerDepth.Equals(_layerDepth) &&
            toCompare.Origin.Equals(_origin) &&
            toCompare.Rotation.Equals(_rotation))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The only instance method that writes the viewport; call it after SetWindow or after setting
    /// DefaultWindowResolution or windowPosition.
    /// </summary>
    public void SetViewport()
    {
        _viewport.X = _defaultWindowResolution.X;
        _viewport.Y = _defaultWindowResolution.Y;
        _viewport.Width = _defaultWindowResolution.Width;
        _viewport.Height = _defaultWindowResolution.Height;
    }
}
