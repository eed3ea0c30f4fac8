/*
 * Picks a steering target for a bot by mirroring, through the bot's ball, a blend of the two
 * nearest other balls, so the bot heads away from them. It also sets the bot's update interval
 * from its difficulty.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class GravitationAI
{
    public static Vector2 GetTarget(Gravitation gameWorld, BotPlayer bot)
    {
        // 100k ticks per difficulty, pretty sure this is the best way since these ticks are world dependent
        bot.SetUpdateLength((long)(100000 / bot.Difficulty));

        if (bot.ball == null)
            return Vector2.Zero;
        if (gameWorld == null)
            return bot.ball.body.position;

        // The blend weights each ball by the other ball's squared distance, so the nearer ball
        // counts more. With the bot at (0,0), the nearest ball at (1,0) with distance 1 and the
        // second at (0,2) with distance 4, the blend is (0.8,0.4) and the target is (-0.8,-0.4).
        Vector2 mostRepulsive = bot.ball.body.position;
        Vector2 secondRepulsive = bot.ball.body.position;
        float distnearest = float.MaxValue;
        float distsecondNearest = float.MaxValue;

        List<Vector2> positions = gameWorld.GetBallContainer().GetPositions();
        float distance;
        foreach (Vector2 position in positions)
        {
            // Skips positions equal to the bot's own, which excludes its own ball.
            if (position.X != bot.ball.body.position.X || position.Y != bot.ball.body.position.Y)
            {
                distance = VectorStatic.DistanceSquared(position, bot.ball.body.position);
                if (distance < distnearest)
                {
                    distsecondNearest = distnearest;
                    secondRepulsive = mostRepulsive;
                    distnearest = distance;
                    mostRepulsive = position;
                }
                else if (distance < distsecondNearest)
                {
                    distsecondNearest = distance;
                    secondRepulsive = position;
                }
            }
        }
        // this works if our dist are squared, or if we take distance instead of useing distancesqaured
        return bot.ball.body.position + (bot.ball.body.position - ((mostRepulsive * (distsecondNearest / (distnearest + distsecondNearest)) + secondRepulsive * (distnearest / (distnearest + distsecondNearest)))));
    }
}
