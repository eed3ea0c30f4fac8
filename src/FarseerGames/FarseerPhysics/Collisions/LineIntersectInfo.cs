using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// Stores information about a computed line intersection. For use with geom.Intersect(Segment seg)
    /// </summary>
    public class LineIntersectInfo
    {
        private Geom _geom;
        private List<Vector2> _points;


        public LineIntersectInfo(Geom geom, List<Vector2> points)
        {
            _geom = geom;
            _points = points;
        }

        /// <summary>
        /// collision points with the geom
        /// </summary>
        public List<Vector2> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// geom that is being intersected
        /// </summary>
        public Geom Geom
        {
            get { return _geom; }
        }

    }
}
