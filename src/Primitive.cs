/*
 * Shared numeric constants.
 */
using Microsoft.Xna.Framework;

public static class Primitive
{
    public const float TWO_PI = MathHelper.TwoPi;
}
