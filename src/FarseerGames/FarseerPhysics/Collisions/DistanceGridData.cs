/*
 * Tests a point against a grid of precomputed distance values and, when the point is inside,
 * reports a collision feature. Intersect finds the point's cell and bilinearly interpolates the
 * cell's four corner distances. It takes the normal from the differences across the cell. Clone
 * copies the grid with its own node array.
 */
using System;
using Microsoft.Xna.Framework;


namespace FarseerGames.FarseerPhysics.Collisions
{
    public sealed class DistanceGridData
    {
        public AABB AABB;
        public float GridCellSize;
        public float GridCellSizeInv;
        public float[,] Nodes;

        public DistanceGridData Clone()
        {
            DistanceGridData ret = new DistanceGridData();
            ret.GridCellSize = GridCellSize;
            ret.GridCellSizeInv = GridCellSizeInv;
            ret.AABB = AABB;
            ret.Nodes = Nodes.Clone() as float[,];
            return ret;
        }

        /// <summary>
        /// Intersects the distance grid with a vector by obtaining the 4 nearest distance values by indexing.
        /// Then we use linear interpolation to find the distance at the vector (uv) position.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="feature">The feature.</param>
        public bool Intersect(ref Vector2 vector, out Feature feature)
        {
            if (AABB.Contains(ref vector))
            {
                // The cell index comes from the point's offset from the box minimum. For example,
                // with Min.X 0 and cell size 2 (inverse 0.5), X 5 gives indexX 2.
                int indexX = (int)Math.Floor((vector.X - AABB.Min.X) * GridCellSizeInv);
                int indexY = (int)Math.Floor((vector.Y - AABB.Min.Y) * GridCellSizeInv);

                float d00 = Nodes[indexX, indexY];
                float d10 = Nodes[indexX+1, indexY];
                float d01 = Nodes[indexX, indexY + 1];
                float d11 = Nodes[indexX + 1, indexY + 1];

                // Only a cell with at least one corner at or below zero can hold a touching point,
                // so other cells skip the interpolation.
                if (d00 <= 0 || d10 <= 0 || d01 <= 0 || d11 <= 0)
                {
                    // u and v are the point's fraction across the cell. Continuing the example, u
                    // = (5 - 4) * 0.5 = 0.5.
                    float u = (vector.X - (GridCellSize * indexX + AABB.Min.X)) * GridCellSizeInv;
                    float v = (vector.Y - (GridCellSize * indexY + AABB.Min.Y)) * GridCellSizeInv;

                    float ri1 = MathHelper.Lerp(d01, d11, u);
                    float ri2 = MathHelper.Lerp(d00, d10, u);

                    float dis = MathHelper.Lerp(ri2, ri1, v);

                    if (dis <= 0.0f)
                    {
                        Vector2 normal;

                        float normalX = MathHelper.Lerp(d10, d11, v) - MathHelper.Lerp(d00, d01, v);
                        float normalY = ri1 - ri2;

                        // A zero difference on both axes gives no direction to normalize, so no
                        // feature is reported.
                        if (normalX != 0f || normalY != 0f)
                        {
                            normal = new Vector2(normalX, normalY);

                            Vector2.Normalize(ref normal, out normal);
                            feature = new Feature(vector, normal, dis);

                            return true;
                        }
                    }
                }
            }

            feature = new Feature();
            return false;
        }
    }
}
