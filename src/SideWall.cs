/// <summary>
/// The SideWall class simply makes Platforms that can be updated through the update method
/// to give the appearance of an infinitely tall cliffs on the side of the play area
/// </summary>

#region Using Directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

/// <summary>
/// Two tall static platforms flank the play area at x -170 and 2090. Update moves their bodies with
/// the scroll offset. Draw tiles a cliff texture down each side and repeats it at the two previous
/// offsets with fading alpha.
/// </summary>
public class SideWall
{
    #region Private Data Members

    Platform _left;
    Platform _right;
    private bool _forDemo;

    // Previous yOffsets used in the draw to fill in gaps between frames
    private float _previousYOffset;
    /// <summary>
    /// Offsets from the last two Draw calls. They start at float.MaxValue, which the first Draw call
    /// replaces with its own offset.
    /// </summary>
    private float _previousYOffset2;
    private Color _transparency1, _transparency2;


    #endregion 

    #region Constructor

    /// <summary>
    /// Initialize the two side wall platforms 
    /// and the colors for the drawn wraparound
    /// </summary>
    /// <param name="physicsSimulator"></param>
    /// <param name="forDemo"></param>
    public SideWall(FarseerGames.FarseerPhysics.PhysicsSimulator physicsSimulator, bool forDemo)
    {
        _forDemo = forDemo;

        // Each body is built with sizes 500 and 2200 at a starting centre; Update replaces its
        // position every frame.
        _left = new Platform(physicsSimulator, 500f, 
                              2200f,
                             new Vector2(-170f,
                                           -100f),
                            0, false, 0.0f, _forDemo);
        _right = new Platform(physicsSimulator, 500f,
                               2200f,
                              new Vector2(2090f,
                                           -100f),
                             0, false, 0.0f, _forDemo);

        _previousYOffset = float.MaxValue;
        _previousYOffset2 = float.MaxValue;

        // The copies at the previous and second-previous offsets use alpha 0.5 and 0.3, so older
        // positions look fainter.
        _transparency1 = new Color(1f, 1f, 1f, 0.5f);
        _transparency2 = new Color(1f, 1f, 1f, 0.3f);

    }

    #endregion Constructor
    /// <summary>
    /// Moves both side wall bodies along with the yOffset.
    /// </summary>
    /// <param name="yOffset">yOffset for drawing.</param>
    public void Update (float yOffset)
    {
        // Only y follows the view, as yOffset + 500: for yOffset 1000 both centres sit at y 1500,
        // while x stays fixed.
        _left.GetBody().Position = new Vector2(-170f, yOffset + 500f);
        _right.GetBody().Position = new Vector2(2090f, yOffset + 500f);

    }
    #region Draw
    /// <summary>
    /// Draws the cliffs at the current and the previous yOffsets for a smooth transition
    /// </summary>
    /// <param name="yOffset"></param>
    public void Draw(float yOffset)
    {
        // Two tiles 1915 apart are stacked per side so the texture covers the view as it scrolls.
        // (int)yOffset % 1915 wraps the offset, so yOffset 2000 gives 85 and tiles at y 515 and
        // 2430. The left side turns a quarter turn one way and the right side the other way.
        if (_previousYOffset == float.MaxValue)
            _previousYOffset = _previousYOffset2 = yOffset;
        for (int i = 0; i < 2; i++)
        {
            Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), new Vector2(-117f, 600f - (int)yOffset % 1915 + 1915 * i), null, Color.White, MathHelper.PiOver2, VectorStatic.V_957p5_98p5, new Vector2(1, 2), SpriteEffects.None, 1);
            Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), new Vector2(2037f, 600f - (int)yOffset % 1915 + 1915 * i), null, Color.White, -MathHelper.PiOver2, VectorStatic.V_957p5_98p5, new Vector2(1, 2), SpriteEffects.None, 1);
            Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), new Vector2(-117f, 600f - (int)_previousYOffset % 1915 + 1915 * i), null, _transparency1, MathHelper.PiOver2, VectorStatic.V_957p5_98p5, new Vector2(1, 2), SpriteEffects.None, 1);
            Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), new Vector2(2037f, 600f - (int)_previousYOffset % 1915 + 1915 * i), null, _transparency1, -MathHelper.PiOver2, VectorStatic.V_957p5_98p5, new Vector2(1, 2), SpriteEffects.None, 1);
            Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), new Vector2(-117f, 600f - (int)_previousYOffset2 % 1915 + 1915 * i), null, _transparency2, MathHelper.PiOver2, VectorStatic.V_957p5_98p5, new Vector2(1, 2), SpriteEffects.None, 1);
            Drawer.Draw(_forDemo ? WorldWindow.GetDemoScreenWindow() : WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.CliffPlatform), new Vector2(2037f, 600f - (int)_previousYOffset2 % 1915 + 1915 * i), null, _transparency2, -MathHelper.PiOver2, VectorStatic.V_957p5_98p5, new Vector2(1, 2), SpriteEffects.None, 1);
        }
        // The history shifts after drawing, so the next frame's faded copies use this frame's and
        // the previous frame's offsets.
        _previousYOffset2 = _previousYOffset;
        _previousYOffset = yOffset;
    }

    #endregion Draw
}
