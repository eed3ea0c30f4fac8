using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// A manager used to asign a unique player index and color to a new player.
/// </summary>
public static class PlayerManager
{
    /// <summary>
    /// The index of the next color to be asigned.
    /// </summary>
    private static byte _colorIndex = 0, _demoColorIndex = 0;

    private static List<long> _colorSwitchTimes = new List<long>();

    /// <summary>
    /// Searches for the next available index to be asigned to a player.
    /// </summary>
    public static PlayerIndex GetNextPlayerIndex(bool forDemo)
    {
        bool hasZero = false, hasOne = false, hasTwo = false;
        foreach (Player player in Environment.GetPlayers(forDemo).GetPlayers())
        {
            if (player.GetController().playerIndex == PlayerIndex.One)
                hasZero = true;
            else if (player.GetController().playerIndex == PlayerIndex.Two)
                hasOne = true;
            else if (player.GetController().playerIndex == PlayerIndex.Three)
                hasTwo = true;
        }

        if (hasZero == false)
            return PlayerIndex.One;
        else if (hasOne == false)
            return PlayerIndex.Two;
        else if (hasTwo == false)
            return PlayerIndex.Three;
        else
            return PlayerIndex.Four;
    }

    /// <summary>
    /// Searches for the next available color to be asigned to a player.
    /// </summary>
    public static Color GetNextColor(bool forDemo)
    {
        bool trip = false;
        while (!trip)//Checks if any players have the next color
        {
            trip = true;
            foreach (Player player in Environment.GetPlayers(forDemo).GetPlayers())
            {
                if (player.color == ColorConverter(forDemo ? _demoColorIndex : _colorIndex))
                {
                    if (forDemo)
                        _demoColorIndex = (byte)(++_demoColorIndex % 6);
                    else
                        _colorIndex = (byte)(++_colorIndex % 6);
                    trip = false;
                    break;
                }
            }
        }
        _colorSwitchTimes.Add(DateTime.Now.Ticks);
        while (_colorSwitchTimes.Count > 30)
            _colorSwitchTimes.RemoveAt(0);
        if (_colorSwitchTimes.Count == 30)
            if ((DateTime.Now.Ticks - _colorSwitchTimes[0]) < 12 * 100 * 10000)
                Environment.DestroyBrokenSession();

        return ColorConverter(forDemo ? _demoColorIndex : _colorIndex);
    }

    /// <summary>
    /// Sets the non-demo color index to one before the input so when the color gets referenced later, it can be set. Extremely inuitive.
    /// </summary>
    public static void SetNonDemoColorIndex(byte colorIndex)
    {
        _colorIndex = (byte)((colorIndex + 5) % 6);
    }

    /// <summary>
    /// Converts a number to a color.
    /// </summary>
    /// <param name="input">The number to convert.</param>
    /// <returns>A microsoft XNA color.</returns>
    private static Color ColorConverter(int input)
    {
        switch (input)
        {
            case 0: return Color.Red;
            case 1: return Color.Yellow;
            case 2: return Color.Blue;
            case 3: return Color.Green;
            case 4: return Color.HotPink;
            case 5: return Color.Purple;
            default: return Color.Red;
        }
    }
    private static Dictionary<string, uint> scoresTable = new Dictionary<string, uint>();
    public static uint GetPlayerTotalScore(string displayName)
    {
        if (scoresTable.ContainsKey(displayName) == true)
            return scoresTable[displayName];

        scoresTable.Add(displayName, 0);
        return 0;
    }

    public static void SetPlayerTotalScore(string displayName, uint score)
    {
        if (scoresTable.ContainsKey(displayName) == true)
        {
            if (scoresTable[displayName] < score)
                scoresTable[displayName] = score;
            return;
        }

        scoresTable.Add(displayName, score);
    }
}
