/*
 * Draws straight lines into the running sprite batch by stretching and rotating a one-pixel white
 * texture. Load must run before the first Draw. Color and Thickness may change between calls, so
 * one brush serves every line.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class LineBrush
{
    private Texture2D _pixel;

    public LineBrush(int thickness, Color color)
    {
        Thickness = thickness;
        Color = color;
    }

    public Color Color { get; set; }
    public int Thickness { get; set; }

    public void Load(GraphicsDevice graphics)
    {
        _pixel = new Texture2D(graphics, 1, 1);
        _pixel.SetData(new[] { Color.White });
    }

    /// <summary>
    /// The line is centred on the segment from start to end, Thickness pixels across.
    /// </summary>
    public void Draw(SpriteBatch spriteBatch, ref Vector2 start, ref Vector2 end, float layerDepth)
    {
        Vector2 direction = end - start;
        spriteBatch.Draw(_pixel, start, null, Color, (float)Math.Atan2(direction.Y, direction.X), new Vector2(0, 0.5f),
            new Vector2(direction.Length(), Thickness), SpriteEffects.None, layerDepth);
    }
}
