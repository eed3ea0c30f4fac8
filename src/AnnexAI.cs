/*
 * Picks where a bot in Annex should move: it finds the tile nearest the ball, lists that tile's
 * neighbours, and scores each by its own value plus a greedy walk of up to six further tiles.
 * GetAdjacent fills the shared adjacent list, bestValue ranks a copy of it, GetEstimate and
 * WalkFrom build each score, and getValue rates one tile; all working lists are static and reused
 * by every call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

// This class computes an action for a "BotPlayer" to take an action in the game "Annex".
class AnnexAI {
    /// <summary>
    /// Tiles already counted in the current estimate; getValue gives an opponent tile found here 0.
    /// </summary>
    private static List<int> _visited = new List<int>();

    // This method returns the vector that represents the position that an AI bot should move toward.
    public static Vector2 GetTarget(Annex gameWorld, BotPlayer bot) {

        // Length falls as difficulty rises: Difficulty 3 gives 1500000 / 3 = 500000.
        bot.SetUpdateLength((long)(1500000f/bot.Difficulty));

        if (bot.ball == null) return Vector2.Zero;
        if (gameWorld == null) return bot.ball.body.position;

        _visited.Clear();

        int closestTile = 0; // store the index of the closest tile to the ball
        float dist = float.MaxValue; // store the distance from the ball to the closest tile

        // find the closest tile to the ball, and store the index in closestTile
        for(int i = 0;i<gameWorld.GetTileContainer().GetTiles().Count;i++) {
            // Squared distance ranks tiles like true distance; the strict comparison keeps the
            // lowest index on ties, and an empty list leaves 0.
            float tempdist = VectorStatic.DistanceSquared(gameWorld.GetTileContainer().GetTiles()[i].GetBody().position, bot.ball.body.position);
            if(tempdist<dist) {
                dist = tempdist;
                closestTile = i;
            }
        }

        // get the array of tiles that this tile is adjacent to
        GetAdjacent(closestTile);

        // get the best option tile that this bot can take control of.
        int tempBest = bestValue(closestTile, gameWorld, bot);
        // if the tile it chose is invalid, return the ball's position.
        if (tempBest < 0 || tempBest > 97) return bot.ball.body.position;
        // return the vector of the the tile's position.
        return gameWorld.GetTileContainer().GetTiles()[tempBest].GetBody().position;
    }

    private static List<int> adjacent = new List<int>();

    // this method populates a list of tiles that are adjacent to a given tile in the list.
    private static void GetAdjacent(int _currentIndex) {
        adjacent.Clear();
        // if the index is a normal tile....
        if (_currentIndex < 91) {
            // if this is a normal row, with a normal tile:
            if (!((_currentIndex % 26 % 2 == 1 && _currentIndex % 26 < 13) ||
                (_currentIndex % 26 % 2 == 0 && _currentIndex % 26 > 13))) {
                // For 28: 28 % 26 is 2, even, so this branch runs; 28 % 13 is 2, giving 29, 30,
                // 27, 26, 14 and 16.
                if (_currentIndex % 13 != 12) {
                    adjacent.Add(_currentIndex + 1);
                    adjacent.Add(_currentIndex + 2);
                }
                if (_currentIndex % 13 != 0) {
                    adjacent.Add(_currentIndex - 1);
                    adjacent.Add(_currentIndex - 2);
                }
                if (_currentIndex % 13 != 0 && _currentIndex > 12) {
                    adjacent.Add(_currentIndex - 14);
                }
                if (_currentIndex % 13 != 12 && _currentIndex > 12) {
                    adjacent.Add(_currentIndex - 12);
                }
            }
            // if this is a normal row, with a home tile:
            else {
                // For 27: 27 % 26 is 1, so this branch runs, adding 28, 26 and 29 (27 % 13 is 1,
                // so no 25), then 39 and 41.
                adjacent.Add(_currentIndex + 1);
                adjacent.Add(_currentIndex - 1);
                if (_currentIndex % 13 != 11) {
                    adjacent.Add(_currentIndex + 2);
                }
                if (_currentIndex % 13 != 1) {
                    adjacent.Add(_currentIndex - 2);
                }
                // add tiles from the previous row:
                if (_currentIndex >= 79) {
                    // Only odd indices 79 to 89 arrive here, each joined to the indices above 90
                    // that list it in the switch below.
                    switch (_currentIndex) {
                        case 79: adjacent.Add(91); adjacent.Add(92); break;
                        case 81: adjacent.Add(93); adjacent.Add(92); break;
                        case 83: adjacent.Add(93); adjacent.Add(94); break;
                        case 85: adjacent.Add(95); adjacent.Add(94); break;
                        case 87: adjacent.Add(95); adjacent.Add(96); break;
                        case 89: adjacent.Add(97); adjacent.Add(96); break;
                    }
                }
                // add extra tiles from the next row:
                else {
                    adjacent.Add(_currentIndex + 12);
                    adjacent.Add(_currentIndex + 14);
                }
            }
        }
        // if the index is a home tile.......
        else {
            // Indices 91 to 97 form a chain, each also joined to one or two odd indices from 79 to
            // 89.
            if (_currentIndex != 91) {
                adjacent.Add(_currentIndex - 1);
            }
            if (_currentIndex != 97) {
                adjacent.Add(_currentIndex + 1);
            }
            switch (_currentIndex) {
                case 91: adjacent.Add(79); break;
                case 92: adjacent.Add(79); adjacent.Add(81); break;
                case 93: adjacent.Add(83); adjacent.Add(81); break;
                case 94: adjacent.Add(83); adjacent.Add(85); break;
                case 95: adjacent.Add(87); adjacent.Add(85); break;
                case 96: adjacent.Add(87); adjacent.Add(89); break;
                case 97: adjacent.Add(89); break;
            }
        }
    }

    // this method shuffles the "adjacent" array and returns the best option in that array.
    private static List<int> tempAdjacent = new List<int>(); 
    private static int bestValue(int caller, Annex gameWorld, BotPlayer player) {
        // randomize the adjacent list so that the AI can"pick" between options
        // each time it plays.
        for (int i = 0; i < adjacent.Count; i++) {
            // Each slot swaps with a random slot; because the ranking keeps only strictly greater
            // scores, equal scores then resolve differently between calls.
            int randy = gameWorld.random.Next(0, adjacent.Count);
            int temp = adjacent[i];
            adjacent[i] = adjacent[randy];
            adjacent[randy] = temp;
        }
        // choose the tile with the best score:
        float best = float.MinValue; // score of the best option
        int tempBest = 0; // index of the best option
        // copy "adjacent" into "tempAdjacent", so the list doesn't get mangled when we set "_visited"
        tempAdjacent.Clear();
        // WalkFrom calls GetAdjacent, which clears and refills adjacent; iterating adjacent itself
        // would change the list inside the foreach, so the loop uses this copy.
        foreach(int i in adjacent) tempAdjacent.Add(i);
        // check each option, and figure out which one has the highest score.
        foreach (int i in tempAdjacent) {
            float current = GetEstimate(caller, i, gameWorld, player, 6);
            if (current > best) {
                best = current;
                tempBest = i;
            }
        }
        return tempBest; // return the index of that option.
    }

    // this method calculates a score for a given tile based on the value of surrounding tiles.
    private static float GetEstimate(int caller, int current, Annex world, BotPlayer bot, int limit) {
        float toReturn = 0f; // the score!
        _visited.Clear(); // clear the _visited list, so we don't have any mangy tiles hanging around.
        _visited.Add(caller); // add the caller's index to the _visited list.
        _visited.Add(current); // add the current tile's index to the _visited list.
        // With limit 6, an unowned uncontested candidate contributes 6 * 2 * 100 = 1200 before the
        // walk's total is added.
        toReturn += limit * 2 * getValue(current, world, bot) + WalkFrom(current, world, bot, limit);
        return toReturn; // return the score!
    }

    // return a score for a given tile.
    private static float WalkFrom(int current, Annex world, BotPlayer bot, int limit) {
        // Marked before looking ahead so later steps of this walk give the tile 0 if an opponent
        // owns it.
        _visited.Add(current);
        if (limit == 0) return 1.0f;
        GetAdjacent(current);

        for (int i = 0; i < adjacent.Count; i++) {
            int randy = world.random.Next(0, adjacent.Count);
            int temp = adjacent[i];
            adjacent[i] = adjacent[randy];
            adjacent[randy] = temp;
        }
        float best = float.MinValue;
        int tempBest = 0;
        foreach (int i in adjacent) {
            float current2 = getValue(i, world, bot);

            if (current2 > best) {
                best = current2;
                tempBest = i;
            }
        }
        // Greedy, not exhaustive: only the best single neighbour is followed, and from limit 6 the
        // chosen values are weighted 6, 5, 4, 3, 2, 1, then 1 is added.
        return limit * best + WalkFrom(tempBest, world, bot, limit - 1);
    }

    /// <summary>
    /// Checked in order: out-of-range scores 0, contested -100000 to outweigh any normal value,
    /// unowned 100, the bot's own 0, and an opponent tile already in _visited 0.
    /// </summary>
    private static float getValue(int tile, Annex gameWorld, BotPlayer player) {
        if (tile < 0 || tile > 97) return 0f;
        if (gameWorld.GetTileContainer().GetTiles()[tile].IsContested(gameWorld.GetBallContainer())) return -100000.0f;
        if (gameWorld.GetTileContainer().GetTiles()[tile].player == null) return 100.0f;
        if (gameWorld.GetTileContainer().GetTiles()[tile].player.IsPlayer(player)) return 0f;
        foreach (int v in _visited) {
            if (tile == v) return 0f;
        }
        // Opponent tiles gain value with the owner's score and as time remaining shrinks: Score 10
        // and 4 remaining give 30 * 1000 / 5 = 6000; the + 1 avoids dividing by zero.
        return (20 + gameWorld.GetTileContainer().GetTiles()[tile].player.Score)*1000f
            / (gameWorld.GetTileContainer().GetTiles()[tile].GetTimeRemaining() + 1f);
    }
}
