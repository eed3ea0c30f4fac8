/*
 * Maps drawing calls laid out on a 1920×1200 design grid onto the real screen, by multiplying
 * positions and scales by a per-window ratio. All state is static and shared, so Initialize must
 * run before any other call. Each draw call first passes through StartSpriteBatch, which ends and
 * restarts the shared batch only when the target window's viewport differs from the last one
 * applied. Text gets an eight-copy contrasting outline. Lines and rectangle borders go through one
 * shared LineBrush on the full-screen window.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

internal class Drawer
{
    private static SpriteBatch _spriteBatch;
    private static SpriteFont _font;
    private static SpriteFont _controllerFont;
    private static ContentManager _content;
    private static GraphicsDevice _graphics;
    private static LineBrush _line;
    /// <summary>
    /// Last viewport applied through StartSpriteBatch; comparing against it avoids restarting the
    /// batch on every draw to the same window.
    /// </summary>
    static Viewport _previousViewport;

    /// <summary>
    /// Seeds _previousViewport with the full-screen viewport and applies it, so the first
    /// full-screen draw does not restart the batch.
    /// </summary>
    public static void Initialize(SpriteBatch spriteBatch, ContentManager content, GraphicsDevice graphics)
    {
        _spriteBatch = spriteBatch;
        _graphics = graphics;
        _content = content;
        _font = content.Load<SpriteFont>("Fonts\\hyperfont");
        _controllerFont = content.Load<SpriteFont>("ButtonImages\\xboxControllerSpriteFont");
        // One brush serves every line; DrawLine overwrites its Color and Thickness on each call.
        _line = new LineBrush(2, Color.Black);
        _line.Load(graphics);
        _previousViewport = WorldWindow.GetFullScreenWindow().GetViewport();
        ForceSetViewport(WorldWindow.GetFullScreenWindow());
    }

    /// <summary>
    /// Assumes the batch is already between Begin and End, since End is called first. The restart
    /// uses deferred sorting and straight-alpha blending, so any other settings from the caller's
    /// original Begin are lost after a viewport switch.
    /// </summary>
    public static void StartSpriteBatch(WorldWindow window)
    {
        if (!window.GetViewport().Equals(_previousViewport))
        {
            _spriteBatch.End();
            ForceSetViewport(window);
            _previousViewport = window.GetViewport();
            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }
    }

    /// <summary>
    /// Applies the viewport to Environment.GetGraphics().GraphicsDevice, not _graphics, and leaves
    /// _previousViewport unchanged.
    /// </summary>
    public static void ForceSetViewport(WorldWindow window)
    {
        Environment.GetGraphics().GraphicsDevice.Viewport = window.GetViewport();
    }

    /// <summary>
    /// Replacing the batch does not reset _previousViewport, so the new batch must already be
    /// drawing into that viewport.
    /// </summary>
    public static void SetSpriteBatch(SpriteBatch spriteBatch)
    {
        _spriteBatch = spriteBatch;
    }

    public static SpriteBatch GetSpriteBatch()
    {
        return _spriteBatch;
    }

    /// <summary>
    /// Changing this does not affect which device receives viewports in ForceSetViewport.
    /// </summary>
    public static GraphicsDevice graphicsDevice
    {
        get { return _graphics; }
        set
        {
            _graphics = value;
        }
    }

    /// <summary>
    /// Swapping the font changes both DrawString output and GetCenter measurements.
    /// </summary>
    public static SpriteFont Font
    {
        get { return _font; }
        set { _font = value; }
    }

    public static SpriteFont GetControllerFont()
    {
        return _controllerFont;
    }

    /// <summary>
    /// Returns the first colour unchanged, so a window's colour never alters what is drawn.
    /// </summary>
    private static Color MergeColors(Color color1, Color color2)
    {
        return color1;
    }

    /// <summary>
    /// A window wider than 16:10 is limited by its height, otherwise by its width, so the whole
    /// 1920×1200 layout fits. For 1280×720, 1152 is less than 1280, giving 720/1200 = 0.6. For
    /// 1024×768, 1228.8 is more than 1024, giving 1024/1920 ≈ 0.533. A null window yields 0, which
    /// collapses anything scaled by it to a point.
    /// </summary>
    public static float GetRatio(WorldWindow worldWindow)
    {
        if(worldWindow == null)
        {
            return 0;
        }
        if (worldWindow.DefaultWindowResolution.Width > worldWindow.DefaultWindowResolution.Height*16f/10f)
        {
            return (float)worldWindow.DefaultWindowResolution.Height/ 1200;
        }
        return (float)worldWindow.DefaultWindowResolution.Width / 1920;
    }

    public static void Draw(WorldWindow          worldWindow,
                            Microsoft.Xna.Framework.Graphics.Texture2D       texture2D,
                            Vector2            position,
                            Nullable<Microsoft.Xna.Framework.Rectangle>          sourceRectangle,
                            Microsoft.Xna.Framework.Color           color,
                            float              rotation,
                            Vector2            origin,
                            Vector2            scale,
                            SpriteEffects      effects,
                            float              layerDepth)
    {
        // Both position and scale are multiplied by the ratio, but origin is not. At ratio 0.6,
        // position (960,600) with scale 1 lands at (576,360) with scale 0.6.
        if (_spriteBatch != null)
        {
            StartSpriteBatch(worldWindow);
            _spriteBatch.Draw(texture2D, position * GetRatio(worldWindow), sourceRectangle, MergeColors(color, worldWindow.color), rotation, origin, scale * GetRatio(worldWindow), effects, layerDepth);
        }
    }

    public static void Draw(WorldWindow worldWindow,
                            Microsoft.Xna.Framework.Graphics.Texture2D       texture2D,
                            Vector2            position,
                            Nullable<Microsoft.Xna.Framework.Rectangle>          sourceRectangle,
                            Microsoft.Xna.Framework.Color           color,
                            float              rotation,
                            Vector2            origin,
                            float              scale,
                            SpriteEffects      effects,
                            float              layerDepth)
    {
        // A uniform scale becomes an equal-axis vector so that both axes are scaled by the ratio.
        Draw(worldWindow, texture2D, position, sourceRectangle, color, rotation, origin, new Vector2(scale), effects, layerDepth);
    }

    public static void Draw(WorldWindow     worldWindow,
                            Microsoft.Xna.Framework.Graphics.Texture2D       texture2D, 
                            Microsoft.Xna.Framework.Rectangle      destinationRectangle,
                            Nullable<Microsoft.Xna.Framework.Rectangle> sourceRectangle,
                            Microsoft.Xna.Framework.Color   color,
                            float              rotation,
                            Vector2            origin,
                            SpriteEffects      effects,
                            float              layerDepth)
    {
        // Unlike the position overloads, a null texture is skipped here rather than passed to the
        // batch.
        if (_spriteBatch != null && texture2D != null)
        {
            StartSpriteBatch(worldWindow);
            // Each component is scaled and then truncated to int. At ratio 0.6, width 333 gives
            // 199.8, which becomes 199, so edges can lose up to a pixel.
            _spriteBatch.Draw(texture2D,
                              new Microsoft.Xna.Framework.Rectangle((int)(destinationRectangle.X * GetRatio(worldWindow)), 
                                                                 (int)(destinationRectangle.Y * GetRatio(worldWindow)), 
                                                                 (int)(destinationRectangle.Width * GetRatio(worldWindow)), 
                                                                 (int)(destinationRectangle.Height * GetRatio(worldWindow))),
                              sourceRectangle,
                              MergeColors(color, worldWindow.color), 
                              rotation,
                              origin,
                              effects,
                              layerDepth);
                              
        }
    }

    /// <summary>
    /// Converts the rectangle from design coordinates by multiplying by the full-screen ratio, as
    /// the other draw calls do. It then draws four edges clockwise (top, right, bottom, left)
    /// without further scaling.
    /// </summary>
    public static void DrawRectangle(Microsoft.Xna.Framework.Rectangle rect, int thickness, Microsoft.Xna.Framework.Color color, float layerDepth)
    {
        StartSpriteBatch(WorldWindow.GetFullScreenWindow());
        Microsoft.Xna.Framework.Rectangle newRect = new Microsoft.Xna.Framework.Rectangle((int)(rect.X * (GetRatio(WorldWindow.GetFullScreenWindow()))),
                                                                                          (int)(rect.Y * (GetRatio(WorldWindow.GetFullScreenWindow()))),
                                                                                          (int)(rect.Width * (GetRatio(WorldWindow.GetFullScreenWindow()))),
                                                                                          (int)(rect.Height * (GetRatio(WorldWindow.GetFullScreenWindow())))); 
        // Each edge is inset by thickness/2, using integer division, so the stroke stays inside
        // the rectangle. For (0,0,100,50) with thickness 4, the top edge runs from (2,2) to
        // (98,2). With thickness 3, the inset is 1.
        DrawLine(color, new Microsoft.Xna.Framework.Vector2(newRect.X + thickness / 2, newRect.Y + thickness / 2),
                        new Microsoft.Xna.Framework.Vector2(newRect.X + newRect.Width - thickness / 2, newRect.Y + thickness / 2), thickness, layerDepth);
        DrawLine(color, new Microsoft.Xna.Framework.Vector2(newRect.X + newRect.Width - thickness / 2 , newRect.Y + thickness / 2),
                        new Microsoft.Xna.Framework.Vector2(newRect.X + newRect.Width - thickness / 2, newRect.Y + newRect.Height - thickness / 2), thickness, layerDepth);
        DrawLine(color, new Microsoft.Xna.Framework.Vector2(newRect.X + newRect.Width - thickness / 2, newRect.Y + newRect.Height - thickness / 2),
                        new Microsoft.Xna.Framework.Vector2(newRect.X + thickness / 2, newRect.Y + newRect.Height - thickness / 2), thickness, layerDepth);
        DrawLine (color, new Microsoft.Xna.Framework.Vector2(newRect.X + thickness / 2, newRect.Y + newRect.Height - thickness / 2),
                         new Microsoft.Xna.Framework.Vector2(newRect.X + thickness / 2, newRect.Y + thickness / 2), thickness, layerDepth);
    }

    /// <summary>
    /// Points go straight to the brush, unscaled by the ratio, always in the full-screen viewport.
    /// </summary>
    public static void DrawLine(Microsoft.Xna.Framework.Color color, ref Microsoft.Xna.Framework.Vector2 vector1, ref Microsoft.Xna.Framework.Vector2 vector2, int thickness, float layerDepth)
    {
        StartSpriteBatch(WorldWindow.GetFullScreenWindow());
        _line.Color = color;
        _line.Thickness = thickness;
        _line.Draw(_spriteBatch, ref vector1, ref vector2, layerDepth);
    }

    public static void DrawLine(Microsoft.Xna.Framework.Color color, Microsoft.Xna.Framework.Vector2 vector1, Microsoft.Xna.Framework.Vector2 vector2, int thickness, float layerDepth)
    {
        StartSpriteBatch(WorldWindow.GetFullScreenWindow());
        _line.Color = color;
        _line.Thickness = thickness;
        // The brush takes its points by ref, so any change it makes stays in these locals and
        // never reaches the caller.
        Microsoft.Xna.Framework.Vector2 vector1copy = vector1;
        Microsoft.Xna.Framework.Vector2 vector2copy = vector2;
        _line.Draw(_spriteBatch, ref  vector1copy, ref vector2copy, layerDepth);
    }

    public static void DrawString(WorldWindow   worldWindow,
                                  String        text,
                                  Vector2       position, 
                                  Microsoft.Xna.Framework.Color       color, 
                                  float         rotation, 
                                  Vector2       origin, 
                                  Vector2       scale, 
                                  SpriteEffects spriteEffects, 
                                  float         layerDepth)
    {
        if (_spriteBatch != null && worldWindow != null)
        {
            // Japanese text is shrunk to 85% before the ratio is applied.
            if (Environment.gameText.CurrentLanguage == Language.Japanese)
            {
                scale *= .85f;
            }
            StartSpriteBatch(worldWindow);
            // Eight outline copies come first, in white for black text and black otherwise, at 70%
            // of the text alpha (A=255 gives 178). The diagonal offsets are ±3 on each axis, and
            // the axial ones are 3·√2 ≈ 4.24, so all eight sit about 4.24 design units from the
            // text. The offsets are scaled by the ratio along with the position.
            _spriteBatch.DrawString(_font, text, (position+Vector2.One*3) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black),(byte)(color.A*.7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position-Vector2.One*3) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position + new Vector2(3, -3)) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position + new Vector2(-3, 3)) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position + new Vector2(0, 3)*(float)Math.Sqrt(2)) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position + new Vector2(0, -3)*(float)Math.Sqrt(2)) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position + new Vector2(3, 0) * (float)Math.Sqrt(2)) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            _spriteBatch.DrawString(_font, text, (position + new Vector2(-3, 0) * (float)Math.Sqrt(2)) * GetRatio(worldWindow), new Color((color == Color.Black ? Color.White : Color.Black), (byte)(color.A * .7f)), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
            // Drawn last at the same layerDepth, so under the default deferred batch the main text
            // covers its outline.
            _spriteBatch.DrawString(_font, text, position * GetRatio(worldWindow), color, rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
        }
    }

    public static void DrawControllerSymbol(WorldWindow   worldWindow,
                                  String        text,
                                  Vector2       position,  
                                  Microsoft.Xna.Framework.Color       color, 
                                  float         rotation, 
                                  Vector2       origin, 
                                  Vector2       scale, 
                                  SpriteEffects spriteEffects, 
                                  float         layerDepth)
    {
        // Controller symbols are characters of the controller font, drawn once with no outline and
        // no Japanese shrink.
        if (_spriteBatch != null && worldWindow != null)
        {
            StartSpriteBatch(worldWindow);
            _spriteBatch.DrawString(_controllerFont, text, position * GetRatio(worldWindow), MergeColors(color, worldWindow.color), rotation, origin, scale * GetRatio(worldWindow), spriteEffects, layerDepth);
        }
    }

    public static Vector2 GetCenter(String toWrite, float scale)
    {
        // Half the full-screen size minus half the scaled text size. On a 1920×1200 rectangle,
        // text measuring 400×50 at scale 1 gives (760,575). The full-screen rectangle's size is
        // used as returned, with no ratio applied.
        return new Vector2(WorldWindow.GetFullScreenRectangle().Width, WorldWindow.GetFullScreenRectangle().Height) / 2 - scale*Font.MeasureString(toWrite) / 2;
    }
}
