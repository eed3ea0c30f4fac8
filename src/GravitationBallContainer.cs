/*
 * Holds every ball of a round and applies rules to the whole set: spawning in open space, wrapping
 * positions, killing player balls that touch balls with no player, finding the last player left,
 * and drawing. The field wraps at its edges. Update moves a ball that leaves one edge back in from
 * the opposite side. GetPositions adds eight shifted copies of each ball, so GetMostOpen measures
 * distance across edges. DrawBlackRectangles covers the copies drawn outside the field. Removing a
 * ball means taking it out of this list and out of the PhysicsSimulator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


class GravitationBallContainer
{
    List<GravitationBall> _balls;
    Rectangle _ballField;
    /// <summary>
    /// Four strips to the left, right, top and bottom of the field, each reaching 10000 units
    /// outward.
    /// </summary>
    Rectangle[] _blackRectangles;

    public GravitationBallContainer(Rectangle ballField)
    {
        _ballField = ballField;
        _balls = new List<GravitationBall>();

        _blackRectangles = new Rectangle[4];
        // For a field at (100, 50) sized 800×600, this left strip spans x −10000 to 100 and y
        // −10000 to 10700. The right strip starts at x 900, the top strip ends at y 50, and the
        // bottom strip starts at y 650.
        _blackRectangles[0] = new Rectangle(-10000, -10000, 10000 + ballField.X, 20000 + ballField.Y * 2 + ballField.Height);
        _blackRectangles[1] = new Rectangle(ballField.X + ballField.Width, -10000, 10000 + ballField.X, 20000 + ballField.Y * 2 + ballField.Height);
        _blackRectangles[2] = new Rectangle(-10000, -10000, 20000 + ballField.X * 2 + ballField.Width, 10000 + ballField.Y);
        _blackRectangles[3] = new Rectangle(-10000, ballField.Y + ballField.Height, 20000 + ballField.Width + ballField.X * 2, 10000 + ballField.Y);

    }

    /// <summary>
    /// Returns the list itself, not a copy, so changes made through it show here.
    /// </summary>
    public List<GravitationBall> GetBalls()
    {
        return _balls;
    }

    /// <summary>
    /// Gives nine points per ball: its centre, plus that centre shifted by every combination of −1,
    /// 0 or 1 field widths and heights.
    /// </summary>
    public List<Vector2> GetPositions()
    {
        List<Vector2> positions = new List<Vector2>();
        foreach (GravitationBall b in _balls)
        {
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    positions.Add(b.body.position + new Vector2(i * _ballField.Width, j * _ballField.Height));
                }
            }
        }
        return positions;
    }

    public void AddRandom(PhysicsSimulator ps, Random r)
    {
        // The new ball has no player and radius 45. It is placed before being added, so its own
        // position is not among those it avoids.
        Add(new GravitationBall(ps, GetMostOpen(r), 45, null));
    }

    public void SortBallsByPlayers(bool demoPlayers) //sort balls to be in order with their players
    {
        // For each player index k, finds the ball owned by that player and swaps it into slot k.
        // GetPlayers is fetched again on every check.
        for (int k = 0; k < Environment.GetPlayers(demoPlayers).GetPlayers().Count; k++)
        {
            for (int i = 0; i < _balls.Count; i++)
            {
                // k < _balls.Count keeps the swap inside the list when there are more players than
                // balls. k != i leaves a ball already in its slot where it is.
                if (_balls[i].player != null && _balls[i].player.IsPlayer(Environment.GetPlayers(demoPlayers).GetPlayers()[k]) && k != i && k <  _balls.Count)
                {
                    GravitationBall temp = _balls[k];
                    _balls[k] = _balls[i];
                    _balls[i] = temp;
                    break;
                }
            }
        }
    }

    public Vector2 GetMostOpen(Random r) //gets most open space in ballfield
    {
        float bestPoint = float.MinValue;
        Vector2 bestVec = Vector2.Zero;
        List<Vector2> positions = GetPositions();
        // Takes 10 random points and keeps the one whose nearest ball copy is farthest away.
        // Squared distances are compared, which ranks points the same as true distances.
        for (int i = 0; i < 10; i++)
        {
            // Random.Next excludes its upper bound, so samples run from X to X + Width − 1.
            Vector2 curTest = new Vector2(r.Next(_ballField.X, _ballField.X + _ballField.Width), r.Next(_ballField.Y, _ballField.Y + _ballField.Height));
            float nearestToClosest = float.MaxValue;
            foreach (Vector2 v in positions)
            {
                float distance = VectorStatic.DistanceSquared(v, curTest);
                if (distance < nearestToClosest)
                {
                    nearestToClosest = distance;
                }
            }
            // With no balls, every sample scores float.MaxValue. Only a strictly greater score
            // replaces the best, so the first sample is returned.
            if (nearestToClosest > bestPoint)
            {
                bestPoint = nearestToClosest;
                bestVec = curTest;
            }
        }

        return bestVec;
    }

    public void SetAIBalls() //gives each bot its ball
    {
        foreach (GravitationBall b in _balls)
        {
            // Only bots that are BotPlayer instances receive a ball; other bots are skipped.
            if (b.player != null && b.player.IsBot)
            {
                if (b.player is BotPlayer)
                {
                    (b.player as BotPlayer).ball = b;
                }
            }
        }
    }

    public void Remove(GravitationBall ball, PhysicsSimulator ps) //removes ball
    {
        // Each removal is checked first, so a ball already gone from the list or the simulator is
        // skipped without error.
        if (_balls.Contains(ball))
        {
            _balls.Remove(ball);
        }
        if (ps.bodyList.Contains(ball.body))
        {
            ps.Remove(ball.body);
        }
        if (ps.geomList.Contains(ball.geom))
        {
            ps.Remove(ball.geom);
        }
    }

    public void Add(GravitationBall toAdd) //adds new ball
    {
        _balls.Add(toAdd);
    }

    public GravitationBall Get(int index) //gets ball at index
    {
        return _balls[index];
    }

    public int Count //gets _balls.Count
    {
        get { return _balls.Count; }
    }

    public Rectangle BallField
    {
        get { return _ballField; }
        set { _ballField = value; }
    }

    public void Update(PhysicsSimulator physicsSimulator) //updates balls
    {
        foreach (GravitationBall b in _balls)
        {
            b.Update(physicsSimulator);
        }
        // Wraps by one field size per update. For a field at X 0, width 800, a ball at x −5 moves
        // to 795.
        foreach (GravitationBall b in _balls) //these if statements wrap balls that go past the field
        {
            if (b.body.position.X < _ballField.X)
            {
                b.body.position.X += _ballField.Width;
            }
            else if (b.body.position.X > _ballField.X + _ballField.Width)
            {
                b.body.position.X -= _ballField.Width;
            }
            if (b.body.position.Y < _ballField.Y)
            {
                b.body.position.Y += _ballField.Height;
            }
            else if (b.body.position.Y > _ballField.Y + _ballField.Height)
            {
                b.body.position.Y -= _ballField.Height;
            }
        }
    }

    /// <summary>
    /// Unlike Remove, this removes without checking membership first.
    /// </summary>
    void RemoveBall(PhysicsSimulator physicsSimulator, GravitationBall ball) //removes ball from physics and this program
    {
        physicsSimulator.Remove(ball.body);
        physicsSimulator.Remove(ball.geom);
        _balls.Remove(ball);
    }

    public bool DoesNotIntersect(GravitationBall toCheck1, GravitationBall toCheck2) //tests if distance between balls is greater than sum of radii
    {
        // A ball compared with itself never counts as intersecting. For two radius-45 balls 80
        // apart, 6400 < 8100, so the result is false.
        if (!toCheck1.Equals(toCheck2) && VectorStatic.DistanceSquared(toCheck1.body.position, toCheck2.body.position) < (toCheck1.Radius + toCheck2.Radius) * (toCheck1.Radius + toCheck2.Radius))
        {
            return false;
        }
        return true;
    }

    public int RemainingPlayers() //counts alive balls that belong to players
    {
        int players = 0;
        foreach (GravitationBall b in _balls)
        {
            // Only alive balls with a player are counted; balls with no player never are.
            if (b.Alive)
            {
                if (b.player != null)
                {
                    players++;
                }
            }
        }
        return players;
    }

    public void KillNPCs(PhysicsSimulator physicsSimulator)
    {
        // Removes every ball with no player, from the simulator and from the list.
        for (int i = 0; i < _balls.Count; i++)
        {
            if (_balls[i].player == null)
            {
                physicsSimulator.Remove(_balls[i].body);
                physicsSimulator.Remove(_balls[i].geom);
                _balls[i].Kill();
                _balls.Remove(_balls[i]);
                // Stepping back revisits index i, which the removal filled with the next ball.
                i--;
            }
        }
    }

    public Player RemainingPlayer() //returns remaining player, returns null if otherwise
    {
        // A player is returned only when exactly one alive ball has a player; in every other case
        // the result is null.
        if (RemainingPlayers() == 1)
            foreach (GravitationBall b in _balls)
            {
                if (b.player != null)
                {
                    if (b.Alive)
                    {
                        return b.player;
                    }
                }
            }
        return null;
    }

    public void RespawnPlayers(PhysicsSimulator ps, Random r)
    {
        foreach (GravitationBall b in _balls)
        {
            // Every dead ball is respawned, with or without a player, then moved to the most open
            // spot.
            if (!b.Alive)
            {
                b.Respawn(ps);
                b.body.position = GetMostOpen(r);
            }
        }
    }

    public void TryKillPlayers()
    {
        // An alive player ball is killed if it overlaps any ball with no player, whether that ball
        // is alive or not.
        foreach (GravitationBall b in _balls)
        {
            if (b.Alive)
            {
                if (b.player != null)
                {
                    foreach (GravitationBall b2 in _balls)
                    {
                        if (b2.player == null)
                        {
                            if (!DoesNotIntersect(b, b2))
                            {
                                b.Kill();
                            }
                        }
                    }
                }
            }
        }
    }

    public void DrawScores(WorldWindow window, float transparency)
    {
        foreach (GravitationBall b in _balls)
        {
            b.DrawScore(window, _ballField, transparency);
        }
    }

    public void Draw(WorldWindow window) //draws balls
    {
        foreach (GravitationBall b in _balls)
        {
            b.DrawBall(window, _ballField);
        }
    }

    public void DrawBlackRectangles(WorldWindow window) //draws black 4 rectangles around ballfield to stop the image from "spilling out" of the field
    {
        foreach (Rectangle r in _blackRectangles)
        {
            // The strips are drawn at depth 1.
            Drawer.Draw(window, TextureStatic.Get(ImageType.Blank), r, null, Color.Black, 0, Vector2.Zero, SpriteEffects.None, 1);
        }
    }

    public GravitationBall GetBall(Player p) //gets ball associated with player, or null
    {
        foreach (GravitationBall b in _balls)
        {
            // Returns the first ball whose player matches.
            if (b.player != null && b.player.IsPlayer(p))
            {
                return b;
            }
        }
        return null;
    }

    public void SetDrag(float amount)
    {
        foreach (GravitationBall b in _balls)
        {
            // Sets the physics body's linear drag on every ball.
            b.body.LinearDragCoefficient = amount;
        }
    }
}
