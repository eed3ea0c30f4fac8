/*
 * Encloses a tile field in static collision shapes so that bodies in the simulation stay inside
 * it. The constructor reads the tile container's bounding box and places four thick rectangles
 * around its sides. It then places circles next to chosen tiles, each offset from that tile's body
 * position by fixed fractions of the first tile's width. All 34 bodies are marked static and are
 * kept with their geoms in two parallel arrays.
 */
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

class BorderWall
{
    // positive x is right, negative is left
    // positive y is down, negative is up

    Geom[] _geoms;
    /// <summary>
    /// _geoms[k] is the shape attached to _bodys[k]: slots 0–3 hold the rectangular walls, 4–31 the
    /// edge circles, and 32–33 the two corner circles.
    /// </summary>
    Body[] _bodys;

    /// <summary>
    /// With a null container nothing is created and both arrays stay null. Otherwise the tile list
    /// must hold at least 98 tiles, because the highest index used is 97. Tile 0's width sizes
    /// every circle.
    /// </summary>
    public BorderWall(PhysicsSimulator physicsSimulator, TileContainer tiles)
    {
        //left, right, top, and bottom walls
        if (tiles != null)
        {
            // 34 slots: 4 walls, 14 + 14 circles from the two index lists, and 2 corner circles.
            _geoms = new Geom[34];
            _bodys = new Body[34];

            // Left Wall
            _bodys[0] = BodyFactory.Instance.CreateRectangleBody(physicsSimulator, 30f, tiles.GetBoundingBox().Height + 30, float.MaxValue);
            // The left wall is 30 wide and centred at X − 16, so it spans X − 31 to X − 1. Its
            // height H + 30 is centred at Y + H/2 + 14, so it covers Y − 1 to Y + H + 29.
            _bodys[0].position = new Vector2(tiles.GetBoundingBox().X - 16, tiles.GetBoundingBox().Y + tiles.GetBoundingBox().Height / 2f+14);
            // Every body built here is marked static, on top of the float.MaxValue mass passed at
            // creation.
            _bodys[0].isStatic = true;
            _geoms[0] = GeomFactory.Instance.CreateRectangleGeom(physicsSimulator, _bodys[0], 30, tiles.GetBoundingBox().Height + 30);

            // Right Wall
            _bodys[1] = BodyFactory.Instance.CreateRectangleBody(physicsSimulator, 30f, tiles.GetBoundingBox().Height + 30, float.MaxValue);
            // Mirrors the left wall: centred at X + W + 14, it spans X + W − 1 to X + W + 29, with
            // the same vertical extent.
            _bodys[1].position = new Vector2(tiles.GetBoundingBox().X + tiles.GetBoundingBox().Width + 14, tiles.GetBoundingBox().Y + tiles.GetBoundingBox().Height / 2f+14);
            _bodys[1].isStatic = true;
            _geoms[1] = GeomFactory.Instance.CreateRectangleGeom(physicsSimulator, _bodys[1], 30, tiles.GetBoundingBox().Height + 30);

            // Top Wall
            _bodys[2] = BodyFactory.Instance.CreateRectangleBody(physicsSimulator, tiles.GetBoundingBox().Width + 60, 30f, float.MaxValue);
            // The top wall is 60 wider than the box and centred on it, so it overhangs each side
            // by 30 and covers both side walls. Centred at Y − 15 with height 30, it spans Y − 30
            // to Y.
            _bodys[2].position = new Vector2(tiles.GetBoundingBox().X + tiles.GetBoundingBox().Width/2f, tiles.GetBoundingBox().Y - 15);
            _bodys[2].isStatic = true;
            _geoms[2] = GeomFactory.Instance.CreateRectangleGeom(physicsSimulator, _bodys[2], tiles.GetBoundingBox().Width + 60, 30);

            // Bottom Wall
            _bodys[3] = BodyFactory.Instance.CreateRectangleBody(physicsSimulator, tiles.GetBoundingBox().Width, 30f, float.MaxValue);
            // The bottom wall is only W wide, so it fits between the side walls. Centred at Y + H
            // + 14, it spans Y + H − 1 to Y + H + 29.
            _bodys[3].position = new Vector2(tiles.GetBoundingBox().X + tiles.GetBoundingBox().Width / 2f, tiles.GetBoundingBox().Y + tiles.GetBoundingBox().Height + 14);
            _bodys[3].isStatic = true;
            _geoms[3] = GeomFactory.Instance.CreateRectangleGeom(physicsSimulator, _bodys[3], tiles.GetBoundingBox().Width, 30);

            // Circles from this list sit up and to the left of each listed tile, and those from
            // the next list sit down and to the right. Indices 12 and 91 appear in both lists, so
            // those two tiles get a circle on each side.
            int[] leftAndTopEdgeTiles = {12, 10, 8, 6, 4, 2, 0, 13, 26, 39, 52, 65, 78, 91};
            int[] bottomAndRightEdgeTiles = {12, 25, 38, 51, 64, 77, 90, 97, 96, 95, 94, 93, 92, 91};

            for (int i = 0; i < leftAndTopEdgeTiles.Length; i++)
            {
                // Slot i + 4 follows the four walls. For example, with a tile width of 64 the
                // radius is 32, and the centre lies 48 left of and about 27.7 above the tile's
                // body position.
                _bodys[i + 4] = BodyFactory.Instance.CreateCircleBody(physicsSimulator, tiles.GetTiles()[0].GetWidth() / 2f, 100000f);
                _bodys[i + 4].position = new Vector2(tiles.GetTiles()[leftAndTopEdgeTiles[i]].GetBody().position.X - 0.75f * tiles.GetTiles()[0].GetWidth(), tiles.GetTiles()[leftAndTopEdgeTiles[i]].GetBody().position.Y - 0.4330127f * tiles.GetTiles()[0].GetWidth());
                _bodys[i + 4].isStatic = true;
                _geoms[i + 4] = GeomFactory.Instance.CreateCircleGeom(physicsSimulator, _bodys[i + 4], tiles.GetTiles()[0].GetWidth() / 2f, 6, 0f);
            }

            for (int i = 0; i < bottomAndRightEdgeTiles.Length; i++)
            {
                // Slots continue after the first list, so with 14 entries this loop fills slots 18
                // through 31, leaving 32 and 33 for the corners.
                _bodys[i + 4 + leftAndTopEdgeTiles.Length] = BodyFactory.Instance.CreateCircleBody(physicsSimulator, tiles.GetTiles()[0].GetWidth() / 2f, 100000f);
                // Same offsets with both signs flipped: 0.75 and 0.4330127 tile widths to the
                // right and below.
                _bodys[i + 4 + leftAndTopEdgeTiles.Length].position = new Vector2(tiles.GetTiles()[bottomAndRightEdgeTiles[i]].GetBody().position.X + 0.75f * tiles.GetTiles()[0].GetWidth(), tiles.GetTiles()[bottomAndRightEdgeTiles[i]].GetBody().position.Y + 0.4330127f * tiles.GetTiles()[0].GetWidth());
                _bodys[i + 4 + leftAndTopEdgeTiles.Length].isStatic = true;
                _geoms[i + 4 + leftAndTopEdgeTiles.Length] = GeomFactory.Instance.CreateCircleGeom(physicsSimulator, _bodys[i + 4 + leftAndTopEdgeTiles.Length], tiles.GetTiles()[0].GetWidth() / 2f, 6, 0f);
            }

            // Top left corner
            _bodys[32] = BodyFactory.Instance.CreateCircleBody(physicsSimulator, tiles.GetTiles()[0].GetWidth() / 2f, 100000f);
            // Tile 12 gets a third circle, to its left but below it, which mixes the two lists'
            // offsets.
            _bodys[32].position = new Vector2(tiles.GetTiles()[12].GetBody().position.X - 0.75f * tiles.GetTiles()[0].GetWidth(), tiles.GetTiles()[12].GetBody().position.Y + 0.4330127f * tiles.GetTiles()[0].GetWidth());
            _bodys[32].isStatic = true;
            _geoms[32] = GeomFactory.Instance.CreateCircleGeom(physicsSimulator, _bodys[32], tiles.GetTiles()[0].GetWidth() / 2f, 6, 0f);

            // Bottom right corner
            _bodys[33] = BodyFactory.Instance.CreateCircleBody(physicsSimulator, tiles.GetTiles()[0].GetWidth() / 2f, 100000f);
            // Tile 91 likewise gets a third circle, to its right but above it.
            _bodys[33].position = new Vector2(tiles.GetTiles()[91].GetBody().position.X + 0.75f * tiles.GetTiles()[0].GetWidth(), tiles.GetTiles()[91].GetBody().position.Y - 0.4330127f * tiles.GetTiles()[0].GetWidth());
            _bodys[33].isStatic = true;
            _geoms[33] = GeomFactory.Instance.CreateCircleGeom(physicsSimulator, _bodys[33], tiles.GetTiles()[0].GetWidth() / 2f, 6, 0f);
        }
    }
}
