/*
 * Holds the balls and applies updates, drawing, drag and friction to each of them in list order.
 * Add creates a ball in the simulator and Remove takes its geometry and body back out.
 * SortBallsByPlayers reorders the list to follow the player list, so index x holds player x's
 * ball.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;

public class BallContainer
{
    List<Ball> _balls;
   
    public BallContainer()
    {
     
        _balls = new List<Ball>();
    }


    public void Update(PhysicsSimulator ps)
    {
        foreach (Ball ball in _balls)
        {
            ball.Update(ps);
        }
    }

    public void SortBallsByPlayers(bool demoPlayers)
    {
        // For each player index x, the first ball y owned by that player at another index is
        // swapped into slot x. For example, players A, B with balls [B's, A's] become [A's, B's]
        // at x 0.
        for (int x = 0; x < Environment.GetPlayers(demoPlayers).GetPlayers().Count; x++)
            for (int y = 0; y < _balls.Count; y++)
                if (_balls[y].player.IsPlayer(Environment.GetPlayers(demoPlayers).GetPlayers()[x]) && x != y && x < _balls.Count)
                {
                    Ball temp = _balls[x];
                    _balls[x] = _balls[y];
                    _balls[y] = temp;
                    break;
                }

    }
 



    public void Add(PhysicsSimulator physicsSimulator, Vector2 position, float radius, Player player)
    {
        Ball ball = new Ball(physicsSimulator, position, radius, player);
        _balls.Add(ball);
    }

    public void Remove(Ball b, PhysicsSimulator physicsSimulator)
    {
        // Each removal is guarded by a membership check, so a ball whose geometry or body was
        // already taken out is still dropped from the list.
        if (physicsSimulator.GeomList.Contains(b.geom))
            physicsSimulator.Remove(b.geom);
        if (physicsSimulator.BodyList.Contains(b.body))
            physicsSimulator.Remove(b.body);

        _balls.Remove(b);
    }

    public void SetAIBalls()
    {
        foreach (Ball ball in _balls)
        {
            // Gives each bot player a reference to its own ball.
            if (ball.player.IsBot && ball.player is BotPlayer)
                (ball.player as BotPlayer).ball = ball;
        }
    }

    public Ball GetBall(Player player)
    {
        foreach (Ball ball in _balls)
        {
            if (ball.player.IsPlayer(player))
                return ball;
        }
        // Returns null when no ball belongs to the player.
        return null;
    }

    public List<Ball> GetBalls()
    {
        // Returns the live list itself, so changes through it affect this container.
        return _balls;
    }

    public void Draw(WorldWindow window, Vector2 offset, float trans)
    {
        foreach (Ball ball in _balls)
        {
            ball.Draw(window, offset, trans);
        }
    }

    public void Draw(WorldWindow window)
    {
        foreach (Ball ball in _balls)
        {
            ball.Draw(window);
        }
    }

    public void Draw(WorldWindow window, float yOffset)
    {
        foreach (Ball ball in _balls)
        {
            ball.Draw(window, yOffset);
        }
    }

    /// <summary>
    /// Applies only to the balls held now; a ball added later keeps its own value.
    /// </summary>
    internal void SetDrag(float drag)
    {
        foreach (Ball ball in _balls)
        {
            ball.body.LinearDragCoefficient = drag;
        }
    }

    internal void SetFriction(float friction)
    {
        foreach (Ball ball in _balls)
        {
            ball.geom.FrictionCoefficient = friction;
        }
    }
}
