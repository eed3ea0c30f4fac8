/*
 * Decides when a round has no humans left in play and picks one surviving bot as PreferredAI for
 * demo play. Update is called repeatedly with the same ball container. Reset clears the choice and
 * returns every ball to play.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class AIManager
{
    /// <summary>
    /// PreferredAI is an index into balls.GetBalls().
    /// </summary>
    public static int PreferredAI { get; private set; }
    public static bool OnlyAIRemaining { get; private set; }

    public static void Reset(BallContainer balls)
    {
        PreferredAI = 0;
        OnlyAIRemaining = false;
        if (balls != null && balls.GetBalls() != null)
        {
            foreach(Ball ball in balls.GetBalls())
                ball.OutOfPlay = false;
        }
    }

    public static void Update(BallContainer balls, Random rand)
    {
        if (balls != null)
        {
            // The check runs again while only-AI mode is off, or when the chosen bot has died, so
            // a new bot can be picked.
            if (!OnlyAIRemaining || 
                (PreferredAI != -1 && !balls.GetBalls()[PreferredAI].Alive))
            {
                // Dead balls are marked out of play, and that mark stays until Reset clears it.
                foreach (Ball ball in balls.GetBalls())
                    if (ball != null &&
                        !ball.Alive)
                        ball.OutOfPlay = true;

                bool humanFound = false;
                foreach (Ball ball in balls.GetBalls())
                {
                    if (ball != null &&
                        ball.player != null &&
                        !ball.player.IsBot &&
                        !ball.OutOfPlay)
                    {
                        humanFound = true;
                        break;
                    }
                }
                if (!humanFound)
                {
                    List<int> botsLeft = new List<int>();

                    foreach (Ball ball in balls.GetBalls())
                    {
                        if (ball != null &&
                            ball.player != null &&
                            ball.player.IsBot &&
                            !ball.OutOfPlay)
                        {
                            // IndexOf returns the index of the first matching entry in the list.
                            botsLeft.Add(balls.GetBalls().IndexOf(ball));
                        }
                    }

                    if (botsLeft.Count != 0)
                    {
                        OnlyAIRemaining = true;
                        // For example, if bots at indices 1 and 3 are still in play and
                        // rand.Next(2) returns 1, PreferredAI becomes 3.
                        PreferredAI = botsLeft[rand.Next(botsLeft.Count)];
                    }
                    else
                    {
                        // When neither a human nor a bot is left in play, Reset puts every ball
                        // back in play and turns only-AI mode off.
                        Reset(balls);
                    }
                }
            }
        }
    }
}
