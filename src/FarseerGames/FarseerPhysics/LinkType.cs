/*
 * Enumerates link kinds: revolute, pin and slider joints plus a linear spring.
 */
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using FarseerGames.FarseerPhysics.Interfaces;

namespace FarseerGames.FarseerPhysics
{
    public enum LinkType
    {
        RevoluteJoint,
        PinJoint,
        SliderJoint,
        LinearSpring
    }
}
