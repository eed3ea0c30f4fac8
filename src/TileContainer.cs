/*
 * Lays out a hexagonal grid of physics-backed tiles and draws it inside a decorated border. The
 * constructor fills _tiles column by column. For each row of a column it adds a main tile and,
 * except in the last column and last row, a second tile shifted half a step right and down. A
 * non-last column therefore holds 2·height − 1 tiles and the last column holds height tiles, and
 * the corner getters and Draw depend on that order to find tiles by index. Update passes the balls
 * to every tile, and Draw paints a black backdrop, then the border pieces, then the tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using FarseerGames.FarseerPhysics;

class TileContainer
{
    private List<Tile> _tiles;
    /// <summary>
    /// Area the grid covers, plus half a tile on each side horizontally; it is used for the
    /// backdrop and to place the border edges.
    /// </summary>
    private Rectangle _boundingBox;
    private int _width;
    private int _height;
    private static Vector2 _borderOffset;

    /// <summary>
    /// These are static, so every TileContainer shares them and each constructor overwrites the
    /// corners with the same fixed screen coordinates.
    /// </summary>
    private static Vector2 _topLeft;
    private static Vector2 _topRight;
    private static Vector2 _bottomLeft;
    private static Vector2 _bottomRight;

    /// <summary>
    /// Scratch position changed in place while placing the border edges.
    /// </summary>
    private static Vector2 _temp;

    public TileContainer(Vector2 topLeft, int width, int height, PhysicsSimulator physicsSimulator, float tileWidth, int tileResetTime)
    {
        _width = width;
        _height = height;

        _tiles = new List<Tile>();
        // 0.8660254 is √3/2, a hexagon's height-to-width ratio, so rows are tileWidth * √3/2
        // apart; with tileWidth 100 and width 5 the box is 1.5 * 100 * 4 + 100 = 700 wide.
        _boundingBox = new Rectangle((int)(topLeft.X - tileWidth / 2), (int)(topLeft.Y - tileWidth * .5f * 0.8660254f), (int)(1.5f * tileWidth * (width - 1) + tileWidth),
            (int)(0.8660254f * tileWidth * height));
        _topLeft = new Vector2(108, 193);
        _topRight = new Vector2(1811, 193);
        _bottomLeft = new Vector2(108, 1086);
        _bottomRight = new Vector2(1811, 1086);
        _temp = new Vector2();

        for (int i = 0; i < width; i++)
            for (int j = 0; j < height; j++)
            {
                // Main tile for column i, row j, shifted 2 units up and left; columns are 1.5 tile
                // widths apart.
                _tiles.Add(new Tile(physicsSimulator, new Vector2(topLeft.X + i * 1.5f * tileWidth - 2, topLeft.Y + j * 0.8660254f * tileWidth - 2), tileWidth, tileResetTime));

                // Offset tiles fill the gaps between main tiles, so the last column and the last
                // row get none.
                if (i != width - 1 && j != height - 1)
                    _tiles.Add(new Tile(physicsSimulator, new Vector2(
                        topLeft.X + i * 1.5f * tileWidth + .75f * tileWidth - 2,
                        topLeft.Y + j * 0.8660254f * tileWidth + .5f * 0.8660254f * tileWidth - 2), tileWidth, tileResetTime));
            }

        _borderOffset = new Vector2(11, 8);
    }

    public List<Tile> GetTiles()
    {
        return _tiles;
    }

    public Rectangle GetBoundingBox()
    {
        return _boundingBox;
    }

    public Tile GetTopLeft()
    {
        if (_tiles.Count == 0)
            return null;
        return _tiles[0];
    }

    public Tile GetBottomLeft()
    {
        // Index 2·height − 2 is the last main tile of column 0, since column 0 alternates main and
        // offset tiles; with height 4 that is index 6.
        if (_tiles.Count <= (_height) * 2 - 2)
            return null;
        return _tiles[(_height) * 2 - 2];
    }

    public Tile GetTopRight()
    {
        // (2·height − 1)·(width − 1) skips every full column to reach the first tile of the last
        // column; with width 3 and height 4 that is 7 * 2 = 14.
        if (_tiles.Count <= ((_height - 1) * 2 + 1) * (_width - 1))
            return null;
        return _tiles[((_height - 1) * 2 + 1) * (_width - 1)];
    }

    public Tile GetBottomRight()
    {
        // The last column has only main tiles, so adding height − 1 reaches its bottom; with width
        // 3 and height 4 that is 17, the last of 18 tiles.
        if (_tiles.Count <= ((_height - 1) * 2 + 1) * (_width - 1) + _height - 1)
            return null;
        return _tiles[((_height - 1) * 2 + 1) * (_width - 1) + _height - 1];
    }

    public void Update(BallContainer balls)
    {
        foreach (Tile t in _tiles)
            t.Update(balls);
    }

    public void Draw(WorldWindow window)
    {
        // Draw depth rises from the backdrop (.000001) to the border pieces (.000002).
        Drawer.Draw(window, 
            TextureStatic.Get(ImageType.Blank), 
            _boundingBox,
            null,
            Color.Black,
            0,
            Vector2.Zero,
            SpriteEffects.None,
            .000001f);

        // Border textures are scaled by tile width / 392, so a 392-wide tile draws them at full
        // size.
        Drawer.Draw(window, 
            TextureStatic.Get(ImageType.AnnexBorderEdge),
            _topLeft,
            null,
            Color.White,
            0,
            VectorStatic.V_168p5_152,
            _tiles[0].GetWidth() / (196f * 2),
            SpriteEffects.None,
            .000002f);

        Drawer.Draw(window,
           TextureStatic.Get(ImageType.AnnexBorderEdge),
           _topRight,
           null,
           Color.White,
           0,
           VectorStatic.V_168p5_152,
           _tiles[0].GetWidth() / (196f * 2),
           SpriteEffects.FlipHorizontally,
           .000002f);

        Drawer.Draw(window,
           TextureStatic.Get(ImageType.AnnexBorderEdge),
           _bottomLeft,
           null,
           Color.White,
           0,
           VectorStatic.V_168p5_152,
           _tiles[0].GetWidth() / (196f * 2),
           SpriteEffects.FlipVertically,
           .000002f);

        /* Bottom RIGHT (weird I know) */
        Drawer.Draw(window,
           TextureStatic.Get(ImageType.AnnexBorderEdge),
           _bottomRight,
           null,
           Color.White,
           (float)(Math.PI),
           VectorStatic.V_168p5_152,
           _tiles[0].GetWidth() / (196f * 2),
           SpriteEffects.None,
           .000002f);

        for (int i = 0; i < _width - 1; i++)
        {
            // Index i·(2·height − 1) + 1 is the first offset tile of column i, so the top and
            // bottom edge pieces line up with the gaps between columns.
            _temp.X = _tiles[i * (_height * 2 - 1) + 1].GetBody().position.X;

            // Top pieces sit 8 units inside the box's top edge and bottom pieces 8 inside its
            // bottom edge, the bottom ones flipped vertically.
            _temp.Y = _boundingBox.Y + 8;
            Drawer.Draw(window,
               TextureStatic.Get(ImageType.AnnexTopEdge),
               _temp,
               null,
               Color.White,
               0,
               VectorStatic.V_294p5_151p5,
               _tiles[0].GetWidth() / (196f * 2),
               SpriteEffects.None,
               .000002f);

            _temp.Y = _boundingBox.Y + _boundingBox.Height - 8;
            Drawer.Draw(window,
               TextureStatic.Get(ImageType.AnnexTopEdge),
               _temp,
               null,
               Color.White,
              0,
               VectorStatic.V_294p5_151p5,
               _tiles[0].GetWidth() / (196f * 2),
               SpriteEffects.FlipVertically,
               .000002f);
        }

        // Side pieces alternate their orientation by row parity; on the right side, odd rows use a
        // half-turn rotation instead of a flip.
        for (int i = 0; i < _height - 1; i++)
        {
            _temp.X = _boundingBox.X - 8;
            // Index i·2 is the main tile of row i in column 0, and adding half a hex height puts
            // the piece between rows i and i + 1.
            _temp.Y = _tiles[i * 2].GetBody().position.Y + _tiles[0].GetWidth() * 0.8660254f / 2;

            Drawer.Draw(window,
               TextureStatic.Get(ImageType.AnnexSideEdge),
               _temp,
               null,
               Color.White,
               0,
               VectorStatic.V_120_170p5,
               _tiles[0].GetWidth() / (196f * 2),
               i % 2 == 0 ? SpriteEffects.None : SpriteEffects.FlipVertically,
               .000002f);

            _temp.X = _boundingBox.X + _boundingBox.Width + 8;

            Drawer.Draw(window,
               TextureStatic.Get(ImageType.AnnexSideEdge),
               _temp,
               null,
               Color.White,
               i % 2 == 0 ? 0 : (float)Math.PI,
               VectorStatic.V_120_170p5,
               _tiles[0].GetWidth() / (196f * 2),
               i % 2 == 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
               .000002f);
        }


        foreach (Tile t in _tiles)
            t.Draw(window);
    }
}
