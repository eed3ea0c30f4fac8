/*
 * Replaces the rigid body and body factory of the missing Farseer Physics 2.x engine; the motion
 * itself is Aether.Physics2D's (see PhysicsSimulator). A Body holds its state in pixels in public
 * fields the game reads and writes directly; PhysicsSimulator.Update copies it into the Aether
 * body before each step and back afterwards.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using ABody = nkast.Aether.Physics2D.Dynamics.Body;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        public Vector2 position;
        public float rotation;
        public Vector2 LinearVelocity;
        public bool isStatic;

        /// <summary>
        /// Drag force per unit of linear velocity, and drag torque per unit of angular velocity.
        /// </summary>
        public float LinearDragCoefficient;
        public float RotationalDragCoefficient;

        internal readonly float Mass;
        internal readonly float MomentOfInertia;
        internal float AngularVelocity;
        internal Vector2 Force;
        internal Vector2 Impulse;
        internal readonly List<Geom> Geoms = new List<Geom>();

        internal bool InSimulator;
        internal bool Marked;
        internal ABody Aether;

        internal Body(float mass, float momentOfInertia)
        {
            Mass = mass;
            MomentOfInertia = momentOfInertia;
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Forces and impulses add up until the next PhysicsSimulator.Update, act in that step,
        /// and are then cleared.
        /// </summary>
        public void ApplyForce(Vector2 force)
        {
            Force += force;
        }

        public void ApplyImpulse(Vector2 impulse)
        {
            Impulse += impulse;
        }
    }
}

namespace FarseerGames.FarseerPhysics.Factories
{
    /// <summary>
    /// Creates bodies with the moment of inertia of a uniform disc or rectangle and adds them to
    /// the simulator.
    /// </summary>
    public class BodyFactory
    {
        private static readonly BodyFactory _instance = new BodyFactory();

        public static BodyFactory Instance
        {
            get { return _instance; }
        }

        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            Body body = new Body(mass, mass * radius * radius / 2f);
            physicsSimulator.Add(body);
            return body;
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = new Body(mass, mass * (width * width + height * height) / 12f);
            physicsSimulator.Add(body);
            return body;
        }
    }
}
