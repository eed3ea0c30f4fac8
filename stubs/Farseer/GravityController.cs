/*
 * Replaces the controllers of the missing Farseer Physics 2.x engine (the simulation itself is
 * handed to Aether.Physics2D, see PhysicsSimulator). The GravityController works only when the
 * game calls its Update: it then applies, through Body.ApplyForce, a pull toward every other body
 * in its list and toward every point in PointList, which acts in the next simulator step.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Controllers
{
    public abstract class Controller
    {
        public bool IsDisposed { get; set; }
    }

    public class GravityController : Controller
    {
        /// <summary>
        /// Each body or point pulls with an acceleration of Strength / distance squared (pixels
        /// and seconds), the same for every body pulled; sources beyond the radius, or closer than
        /// one pixel, do not pull.
        /// </summary>
        public float Strength;
        public List<Vector2> PointList;

        private readonly List<Body> _bodies;
        private readonly float _radius;

        public GravityController(PhysicsSimulator physicsSimulator, List<Body> bodies, List<Vector2> points,
                                 float strength, float radius)
        {
            _bodies = bodies;
            PointList = points;
            Strength = strength;
            _radius = radius;
        }

        public void Update(float dt, float dtReal)
        {
            foreach (Body body in _bodies)
            {
                if (body.isStatic)
                    continue;
                foreach (Body other in _bodies)
                {
                    if (other != body)
                        Pull(body, other.position);
                }
                if (PointList != null)
                {
                    foreach (Vector2 point in PointList)
                        Pull(body, point);
                }
            }
        }

        private void Pull(Body body, Vector2 source)
        {
            Vector2 offset = source - body.position;
            float distanceSquared = offset.LengthSquared();
            if (distanceSquared < 1f || distanceSquared > _radius * _radius)
                return;
            float distance = (float)System.Math.Sqrt(distanceSquared);
            body.ApplyForce(offset * (Strength * body.Mass / (distanceSquared * distance)));
        }
    }
}
