/*
 * Replaces the simulator of the missing Farseer Physics 2.x engine and hands the simulation to
 * Aether.Physics2D. The game's bodies and geoms keep their own state in pixels; each Update
 * writes that state into an Aether world, steps it and reads the moved bodies back.
 *
 * Add and Remove change bodyList and geomList at once, under a lock, and may come from the
 * Labyrinth wall-loader thread; the Aether world itself changes only inside Update (never during
 * its Step). A body takes part in the world while it and at least one of its geoms are added, so a
 * loader that sets a body's position after adding the body, and adds its geom last, is never raced.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using nkast.Aether.Physics2D.Collision;
using nkast.Aether.Physics2D.Dynamics;
using ABody = nkast.Aether.Physics2D.Dynamics.Body;
using AContact = nkast.Aether.Physics2D.Dynamics.Contacts.Contact;
using AVector2 = nkast.Aether.Physics2D.Common.Vector2;
using Body = FarseerGames.FarseerPhysics.Dynamics.Body;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        /// <summary>
        /// The bodies and geoms added and not removed. The lists are never replaced, so a caller
        /// holding one (the GravityController) always sees the current contents.
        /// </summary>
        public List<Body> bodyList = new List<Body>();
        public List<Geom> geomList = new List<Geom>();

        private readonly World _world;
        private readonly object _lock = new object();
        private bool _membershipChanged;
        private List<Body> _stepped = new List<Body>();
        private List<Body> _nextStepped = new List<Body>();

        public PhysicsSimulator(Vector2 gravity)
        {
            _world = new World(PixelScale.ToMetres(gravity));
            _world.ContactManager.PreSolve = MixCoefficients;
        }

        public List<Body> BodyList
        {
            get { return bodyList; }
        }

        public List<Geom> GeomList
        {
            get { return geomList; }
        }

        public void Add(Body body)
        {
            lock (_lock)
            {
                if (body.InSimulator)
                    return;
                body.InSimulator = true;
                bodyList.Add(body);
                _membershipChanged = true;
            }
        }

        public void Add(Geom geom)
        {
            lock (_lock)
            {
                if (geom.InSimulator)
                    return;
                geom.InSimulator = true;
                geomList.Add(geom);
                _membershipChanged = true;
            }
        }

        public void Remove(Body body)
        {
            lock (_lock)
            {
                if (!body.InSimulator)
                    return;
                body.InSimulator = false;
                bodyList.Remove(body);
                _membershipChanged = true;
            }
        }

        public void Remove(Geom geom)
        {
            lock (_lock)
            {
                if (!geom.InSimulator)
                    return;
                geom.InSimulator = false;
                geomList.Remove(geom);
                _membershipChanged = true;
            }
        }

        /// <summary>
        /// Advances the world by dt seconds. Positions and velocities the game wrote since the
        /// last call are the starting state; forces and impulses gathered since then act in this
        /// step only.
        /// </summary>
        public void Update(float dt)
        {
            lock (_lock)
            {
                if (_membershipChanged)
                    ApplyMembership();
                foreach (Body body in _stepped)
                    PushState(body);
                if (dt > 0f)
                    _world.Step(dt);
                foreach (Body body in _stepped)
                    PullState(body);
            }
        }

        /// <summary>
        /// Brings the Aether world in line with bodyList and geomList. A removed body leaves the
        /// world but keeps its Aether counterpart, so adding it again resumes where it stopped.
        /// </summary>
        private void ApplyMembership()
        {
            _membershipChanged = false;
            _nextStepped.Clear();
            foreach (Geom geom in geomList)
            {
                Body body = geom.Body;
                if (!body.InSimulator)
                    continue;
                if (body.Aether == null)
                    body.Aether = new ABody { SleepingAllowed = false };
                if (body.Aether.World == null)
                    _world.Add(body.Aether);
                if (!body.Marked)
                {
                    body.Marked = true;
                    _nextStepped.Add(body);
                }
            }
            foreach (Body body in _stepped)
                if (!body.Marked)
                    _world.Remove(body.Aether);
            foreach (Body body in _nextStepped)
            {
                body.Marked = false;
                foreach (Geom geom in body.Geoms)
                {
                    bool attached = body.Aether.FixtureList.Contains(geom.Fixture);
                    if (geom.InSimulator && !attached)
                        body.Aether.Add(geom.Fixture);
                    else if (!geom.InSimulator && attached)
                        body.Aether.Remove(geom.Fixture);
                }
            }
            List<Body> swap = _stepped;
            _stepped = _nextStepped;
            _nextStepped = swap;
        }

        private static void PushState(Body body)
        {
            ABody aether = body.Aether;
            BodyType type = body.isStatic ? BodyType.Static : BodyType.Dynamic;
            if (aether.BodyType != type)
                aether.BodyType = type;

            // 64 pixels a metre is a power of two, so an untouched position converts back exactly
            // and only a position or rotation the game changed is written.
            AVector2 position = PixelScale.ToMetres(body.position);
            if (aether.Position != position || aether.Rotation != body.rotation)
                aether.SetTransformIgnoreContacts(ref position, body.rotation);

            if (!body.isStatic)
            {
                // Drag coefficients are force per unit velocity; Aether's damping is per second.
                aether.Mass = body.Mass;
                aether.Inertia = body.MomentOfInertia / (PixelScale.PixelsPerMetre * PixelScale.PixelsPerMetre);
                aether.LinearDamping = body.LinearDragCoefficient / body.Mass;
                aether.AngularDamping = body.RotationalDragCoefficient / body.MomentOfInertia;
                aether.LinearVelocity = PixelScale.ToMetres(body.LinearVelocity);
                aether.AngularVelocity = body.AngularVelocity;
                if (body.Impulse != Vector2.Zero)
                    aether.ApplyLinearImpulse(PixelScale.ToMetres(body.Impulse));
                if (body.Force != Vector2.Zero)
                    aether.ApplyForce(PixelScale.ToMetres(body.Force));
            }
            body.Force = Vector2.Zero;
            body.Impulse = Vector2.Zero;

            foreach (Geom geom in body.Geoms)
            {
                if (!geom.InSimulator)
                    continue;
                Category collidesWith = geom.CollisionEnabled ? Category.All : Category.None;
                if (geom.Fixture.CollidesWith != collidesWith)
                    geom.Fixture.CollidesWith = collidesWith;
            }
        }

        private static void PullState(Body body)
        {
            if (body.isStatic)
                return;
            ABody aether = body.Aether;
            body.position = PixelScale.ToPixels(aether.Position);
            body.LinearVelocity = PixelScale.ToPixels(aether.LinearVelocity);
            body.AngularVelocity = aether.AngularVelocity;
            // Rotation is kept within one turn, 0 to 2 pi, as the game's packets expect.
            body.rotation = aether.Rotation % MathHelper.TwoPi;
            if (body.rotation < 0f)
                body.rotation += MathHelper.TwoPi;
        }

        /// <summary>
        /// A contact's friction and restitution are the averages of its two geoms' coefficients,
        /// read every step so later changes to a geom take effect.
        /// </summary>
        private static void MixCoefficients(AContact contact, ref Manifold oldManifold)
        {
            Geom a = (Geom)contact.FixtureA.Tag;
            Geom b = (Geom)contact.FixtureB.Tag;
            contact.Friction = (a.FrictionCoefficient + b.FrictionCoefficient) / 2f;
            contact.Restitution = (a.RestitutionCoefficient + b.RestitutionCoefficient) / 2f;
        }
    }
}

namespace FarseerGames.FarseerPhysics.Mathematics
{
    /// <summary>
    /// The game measures in pixels; Aether moves a body at most 2 units a step and is tuned for
    /// objects of 0.1 to 10 units, so it gets metres of 64 pixels. Masses are unchanged, so forces
    /// and impulses scale like lengths.
    /// </summary>
    internal static class PixelScale
    {
        public const float PixelsPerMetre = 64f;

        public static AVector2 ToMetres(Vector2 pixels)
        {
            return new AVector2(pixels.X / PixelsPerMetre, pixels.Y / PixelsPerMetre);
        }

        public static Vector2 ToPixels(AVector2 metres)
        {
            return new Vector2(metres.X * PixelsPerMetre, metres.Y * PixelsPerMetre);
        }
    }
}
