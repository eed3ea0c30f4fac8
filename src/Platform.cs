/*
 * Wraps one static rectangular physics body and its collision geometry, and draws it either as a
 * stretched plain block or as a cliff strip with a shadow and two fading ghost copies. The
 * constructor creates the body and geom in the given simulator, and Remove takes both back out.
 * CliffDraw stores the view offsets from its last two calls, so the ghosts appear where the cliff
 * sat on screen one and two calls earlier. All draws subtract a view offset from the body
 * position, and except for the overload with an explicit window, they target the demo or
 * full-screen window by the demo flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;

public class Platform 
{
    //--------------------------------------Fields--------------------------------------//
	
	private Body _body;
	private Geom _geom;
    private float _width;
    private float _height;
    /// <summary>
    /// Mirrors the cliff sprite horizontally when true; plain block drawing ignores it.
    /// </summary>
    private bool _flipped;
    /// <summary>
    /// Chooses the demo window over the full-screen window for every draw except the overload that
    /// takes its window from the caller.
    /// </summary>
    private bool _forDemo;

    // For cliff platforms
    private Rectangle _rectangle;
    /// <summary>
    /// Hold the view offsets passed to the previous and the second-previous CliffDraw call.
    /// </summary>
    private float _previousYOffset;
    private float _previousYOffset2;
    /// <summary>
    /// White tints with alpha 0.2 and 0.1, so the newer ghost is drawn more solid than the older
    /// one.
    /// </summary>
    private Color _transparency1;
    private Color _transparency2;
    //--------------------------------------Constructors--------------------------------------//

    public Platform (PhysicsSimulator physicsSim, float width, float height, Vector2 location, float rotation,
                     bool flipped, float rectangleOffset, bool forDemo)
    {
        // Set up body geometry
		_body = BodyFactory.Instance.CreateRectangleBody(physicsSim, width, height, float.MaxValue); 
		_body.position = location;
		_body.rotation = rotation;
		// Marked static, so the simulator does not move it under collisions or gravity; the geom
		// below matches its width and height.
		_body.isStatic = true;

        _geom = GeomFactory.Instance.CreateRectangleGeom(physicsSim, _body, width, height, 0f);
		// Restitution 0.4 decides how much bodies bounce off this platform.
		_geom.RestitutionCoefficient = 0.4f; // Determines "bounciness". 1 is super bouncy. 0.4 is how much it bounces when you walk off a platform

        // Set fields
        _width = width;
        _height = height;

        _flipped = flipped;

        // Initialization for cliff-graphics
        _rectangle = new Rectangle((int)rectangleOffset, 0, (int)_width, 197);

        _forDemo = forDemo;

        // Starting at float.MaxValue pushes the ghosts from the first two CliffDraw calls far off
        // screen, because no earlier offset exists yet.
        _previousYOffset = float.MaxValue;
        _previousYOffset2 = float.MaxValue;
        _transparency1 = new Color(1f, 1f, 1f, 0.2f);
        _transparency2 = new Color(1f, 1f, 1f, 0.1f);
    }

    //--------------------------------------Getters--------------------------------------//

    public Body GetBody()
    {
        return _body;
    }

    public Geom GetGeom()
    {
        return _geom;
    }

    //--------------------------------------Drawing--------------------------------------//

    // Draw method for non-cliff platforms
    public void Draw(float yOffset)
    {

        // Scale width/100 by height/50 draws a 100-by-50 image at the platform's size, e.g. width
        // 300 and height 50 give scale 3 by 1; the body rotation keeps the sprite aligned with the
        // geom.
        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.PlatformBase),
                            _body.position - new Vector2(0, yOffset),
                            null, Color.White, _body.rotation, VectorStatic.V_50_25,
                            new Vector2(_width / 100, _height / 50), SpriteEffects.None, 1);
    }

    // Draw method for cliff platforms
    public void CliffDraw(float yOffset)
    {
        // left offset is from the CliffPlatform.png file. If it changes, make sure to change it here too
        float leftOffset = 40f;

        // Each cliff draw uses a 197-tall strip of the texture starting at x = rectangleOffset
        // with the platform's width. The origin (width/2, 98.5) is the strip's center, and
        // vertical scale height/197 stretches the strip to the platform height, e.g. height 394
        // gives scale 2.
        SpriteEffects spriteEffect = _flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

        // Cliff rectangle shadow
        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffShadowNormal),
                         _body.position - new Vector2(0, yOffset - (leftOffset * _height / 197f)),
                                                                    _rectangle, Color.White, _body.rotation, new Vector2(_width / 2, 98.5f),
                                                                    new Vector2(1, _height / 197), spriteEffect, 1f);

        // Cliff rectangle
        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), 
                         _body.position - new Vector2(0, yOffset), _rectangle, Color.White, _body.rotation, 
                                                                                            new Vector2(_width / 2, 98.5f), 
                                                                                            new Vector2(1, _height / 197), spriteEffect, 1f);
        
        // Draws the platform trail 1
        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffShadowNormal),
                         _body.position - new Vector2(0, 
                                        _previousYOffset - (leftOffset * _height / 197f)),
                                        _rectangle, _transparency1, _body.rotation, new Vector2(_width / 2, 98.5f), 
                                                                    new Vector2(1, _height / 197), spriteEffect, 1f);

        // Each ghost repeats the shadow and cliff pair at an older offset with a fainter tint.
        // Every shadow sits leftOffset times height/197 lower than its cliff, e.g. 80 units for
        // height 394.
        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), 
                         _body.position - new Vector2(0, _previousYOffset), _rectangle,
                                                        _transparency1, _body.rotation, new Vector2(_width / 2, 98.5f), 
                                                                                            new Vector2(1, _height / 197), spriteEffect, 1f);

        // Draws the platform trail 2
        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffShadowNormal),
                         _body.position - new Vector2(0, 
                                        _previousYOffset2 - (leftOffset * _height / 197f)),
                                        _rectangle, _transparency2, _body.rotation, new Vector2(_width / 2, 98.5f), 
                                                                    new Vector2(1, _height / 197), spriteEffect, 1f);

        Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), 
                         _body.position - new Vector2(0, _previousYOffset2), _rectangle,
                                                        _transparency2, _body.rotation, new Vector2(_width / 2, 98.5f), 
                                                                                            new Vector2(1, _height / 197), spriteEffect, 1f);

        // Shifting in this order keeps the older value: after offsets 100, 110 and 120, the stored
        // pair is 120 and 110. Swapping the two lines would make both trails equal the current
        // offset.
        _previousYOffset2 = _previousYOffset;
        _previousYOffset = yOffset;
    }

    /// <summary>
    /// Takes its window, a full 2D offset and an alpha from the caller, with the same scaling as
    /// the plain Draw.
    /// </summary>
    public void Draw(WorldWindow window, Vector2 offset, float trans)
    {
        Drawer.Draw(window, TextureStatic.Get(ImageType.PlatformBase),
                            _body.position - offset,
                            null, new Color(Color.White, trans), _body.rotation, VectorStatic.V_50_25,
                            new Vector2(_width / 100, _height / 50), SpriteEffects.None, 1);
    }

    //--------------------------------------Other--------------------------------------//

    public void Remove(PhysicsSimulator physicsSimulator)
    {
        // Removes both the body and its geom, so nothing of this platform remains in the simulator
        // for collision.
        physicsSimulator.Remove(_body);
        physicsSimulator.Remove(_geom);
    }

}
