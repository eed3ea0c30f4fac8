/*
 * Replaces the collision geometry, vertex list and geom factory of the missing Farseer Physics 2.x
 * engine. A Geom wraps an Aether.Physics2D shape and fixture; contacts and their response are
 * Aether's (see PhysicsSimulator).
 */
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using nkast.Aether.Physics2D;
using nkast.Aether.Physics2D.Collision.Shapes;
using nkast.Aether.Physics2D.Common;
using nkast.Aether.Physics2D.Dynamics;
using AVector2 = nkast.Aether.Physics2D.Common.Vector2;
using AVertices = nkast.Aether.Physics2D.Common.Vertices;
using Body = FarseerGames.FarseerPhysics.Dynamics.Body;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Geom
    {
        /// <summary>
        /// While false the geom has no contacts and other bodies pass through it; Collide still
        /// tests it.
        /// </summary>
        public bool CollisionEnabled = true;

        /// <summary>
        /// A contact uses the average of its two geoms' coefficients.
        /// </summary>
        public float FrictionCoefficient = 0.2f;
        public float RestitutionCoefficient;

        internal readonly Body Body;
        internal readonly Shape Shape;
        internal readonly Fixture Fixture;
        internal bool InSimulator;

        internal Geom(Body body, Shape shape)
        {
            Body = body;
            Shape = shape;
            Fixture = new Fixture(shape);
            Fixture.Tag = this;
            body.Geoms.Add(this);
        }

        /// <summary>
        /// Whether the two geoms overlap where their bodies are now, whether or not collisions are
        /// enabled or the geoms are in a simulator.
        /// </summary>
        public bool Collide(Geom geom)
        {
            Transform a = new Transform(PixelScale.ToMetres(Body.position), Body.rotation);
            Transform b = new Transform(PixelScale.ToMetres(geom.Body.position), geom.Body.rotation);
            return nkast.Aether.Physics2D.Collision.Collision.TestOverlap(Shape, 0, geom.Shape, 0, ref a, ref b);
        }
    }

    public class Vertices : List<Vector2>
    {
    }
}

namespace FarseerGames.FarseerPhysics.Factories
{
    /// <summary>
    /// Creates geoms centred on their body and adds them to the simulator. The last argument of
    /// the longer overloads sized the old engine's own collision grid; Aether needs none.
    /// </summary>
    public class GeomFactory
    {
        private const float Density = 1f;
        private static readonly GeomFactory _instance = new GeomFactory();

        public static GeomFactory Instance
        {
            get { return _instance; }
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
        {
            return CreateRectangleGeom(physicsSimulator, body, width, height, 0f);
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height,
                                        float collisionGridCellSize)
        {
            float x = width / 2f / PixelScale.PixelsPerMetre;
            float y = height / 2f / PixelScale.PixelsPerMetre;
            AVertices corners = new AVertices(4);
            corners.Add(new AVector2(-x, -y));
            corners.Add(new AVector2(x, -y));
            corners.Add(new AVector2(x, y));
            corners.Add(new AVector2(-x, y));
            return Add(physicsSimulator, new Geom(body, new PolygonShape(corners, Density)));
        }

        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges)
        {
            return CreateCircleGeom(physicsSimulator, body, radius, numberOfEdges, 0f);
        }

        /// <summary>
        /// Few edges give a regular polygon with a corner on the positive x axis (six make the
        /// Annex hexagons); more than Aether's polygons hold give a true circle.
        /// </summary>
        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges,
                                     float collisionGridCellSize)
        {
            float r = radius / PixelScale.PixelsPerMetre;
            if (numberOfEdges > Settings.MaxPolygonVertices)
                return Add(physicsSimulator, new Geom(body, new CircleShape(r, Density)));

            AVertices corners = new AVertices(numberOfEdges);
            for (int i = 0; i < numberOfEdges; i++)
            {
                double angle = 2.0 * Math.PI * i / numberOfEdges;
                corners.Add(new AVector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle)));
            }
            return Add(physicsSimulator, new Geom(body, new PolygonShape(corners, Density)));
        }

        private static Geom Add(PhysicsSimulator physicsSimulator, Geom geom)
        {
            physicsSimulator.Add(geom);
            return geom;
        }
    }
}
