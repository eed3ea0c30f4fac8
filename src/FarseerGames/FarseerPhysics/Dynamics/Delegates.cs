/*
 * Declares bool-returning callbacks for springs and joints, each in a two-body form and a fixed
 * single-body form. It also declares an update callback that takes position and rotation by ref,
 * so a handler can change both.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Dynamics.Springs;


namespace FarseerGames.FarseerPhysics.Dynamics
{
    public delegate bool SpringDelegate(Spring sender, Body body1, Body body2);
    public delegate bool FixedSpringDelegate(Spring sender, Body body);
    public delegate bool JointDelegate(Joint sender, Body body1, Body body2);
    public delegate bool FixedJointDelegate(Joint sender, Body body);
    public delegate void UpdatedEventHandler(ref Microsoft.Xna.Framework.Vector2 position, ref float rotation);
}
