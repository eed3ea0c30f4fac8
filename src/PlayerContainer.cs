/*
 * Keeps the game's roster of up to four players (local profiles, remote network gamers and bots)
 * in one ordered list and lays their views out on a split screen. Players are added through
 * AddBot, AddPlayer or the two network sync methods, each of which also picks a window position
 * for the newcomer. Removals reshuffle the remaining windows. Update runs once per frame and
 * repairs the roster in a fixed order: empty-session check, dead-player sweep, local index
 * renumbering, sorting, layout repair, per-player updates, timeout and colour fixes, bot
 * restoration and rumble shutdown. A list of recently removed players stops client-side sync from
 * re-creating players that were taken out locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

/// <summary>
/// Every method reads and rewrites the same _players list. Window placement is stored on each
/// player's Target, and several placement rules decide left or right by list position, so the order
/// that SortPlayers produces feeds directly into the layout.
/// </summary>
public class PlayerContainer
{
    /// <summary>
    /// The roster itself. AddBot, AddPlayer and ServerConfigurePlayers refuse to grow it past four
    /// entries. After SortPlayers, human players come first and bots last.
    /// </summary>
    private List<Player> _players;

    /// <summary>
    /// When true, humans after the first are not given split-screen slots, and RemovePlayer keeps
    /// one fullscreen view alive instead of re-splitting the screen.
    /// </summary>
    private bool _sharedScreen;

    /// <summary>
    /// Passed to every new player and to PlayerManager lookups. When set, it also turns off the
    /// no-local-player check, local index cleanup and timeout removal.
    /// </summary>
    private bool _forDemo;
    /// <summary>
    /// The number of bots that FixMisplayedBot tries to keep. AddBot raises it, RemoveBot resets it
    /// to the current bot count, and RemovePlayer lowers it when the removed player is a bot.
    /// </summary>
    private int _previousBotCount;

    /// <summary>
    /// Records of local players, or bare local indices, that were taken out here.
    /// ClientConfigurePlayers drops host entries that match a record, so a removed player is not
    /// rebuilt from the next host update. CleanUpRemoved prunes a record once it expires or its
    /// player is back in the list.
    /// </summary>
    private List<RemovedPlayer> _removedPlayers;

    /// <summary>
    /// Starts with an empty roster, no toggled player and no expected bots.
    /// </summary>
    public PlayerContainer(bool sharedScreen, bool forDemo)
    {
        _players = new List<Player>();
        _sharedScreen = sharedScreen;
        _forDemo = forDemo;
        ToggledIndex = 0;
        _previousBotCount = 0;
        _removedPlayers = new List<RemovedPlayer>();
    }

    /// <summary>
    /// ToggledIndex is a byte, so it can never be negative.
    /// </summary>
    public byte ToggledIndex { get; set; }
    /// <summary>
    /// An index at or past the end of the list falls back to 0. For example, an index of 3 with two
    /// players becomes 0. With no players the index stays 0.
    /// </summary>
    public void ManageToggledIndex()
    {
        if ((ToggledIndex >= _players.Count) || (ToggledIndex < 0))
            ToggledIndex = 0;
        if (_players.Count == 0)
            return;
        if (ToggledIndex >= _players.Count)
        {
            ToggledIndex = (byte)(_players.Count - 1);
            return;
        }
        if (ToggledIndex < 0)
            ToggledIndex = 0;
    }

    /// <summary>
    /// Wraps in both directions. With three players, stepping down from 0 gives (0 + 3 - 1) % 3 =
    /// 2, and stepping up from 2 gives 3 % 3 = 0. Adding Count before subtracting 1 keeps the value
    /// non-negative before the modulo. The byte cast cannot overflow because Count stays small.
    /// </summary>
    public void CycleToggledIndex(bool up)
    {
        ManageToggledIndex();
        if (_players.Count == 0)
            return;
        if (up)
            this.ToggledIndex = (byte)((this.ToggledIndex + 1) % _players.Count);
        else
            this.ToggledIndex = (byte)((this.ToggledIndex + _players.Count - 1) % _players.Count);
    }



    /// <summary>
    /// Borders are drawn only when the screen is split. Turning shared screen on therefore switches
    /// Environment.DrawBoarder off, and turning it off switches it back on.
    /// </summary>
    public bool SharedScreen 
    {
        get { return _sharedScreen; }
        set 
        {
            Environment.DrawBoarder = !value;
            _sharedScreen = value;
        }
    }

    /// <summary>
    /// Determins whether or not all of the players are ready to play
    /// </summary>
    public bool AllReady()
    {
        // An empty roster counts as all ready.
        foreach (Player p in this._players)
        {
            if (p.IsReady == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Marks every non-bot player as not ready
    /// </summary>
    public void SetAllNotReady()
    {
        // Bots keep their ready state, so only humans have to confirm again.
        foreach (Player p in this._players)
        {
            if (!p.IsBot)
            {
                p.IsReady = false;
            }
        }
    }

    public void SetBotWorlds(GameWorld world)
    {
        // Only BotPlayer instances that are also flagged IsBot receive the world.
        foreach (Player p in _players)
        {
            if (p.IsBot && p is BotPlayer)
            {
                (p as BotPlayer).gameWorld = world;
            }
        }
    }

    /// <summary>
    /// Use this to remove a bot
    /// </summary>
    /// <returns>False if no bot to remove</returns>
    public bool RemoveBot()
    {
        // Scanning from the end removes the last bot in list order. After SortPlayers, that is the
        // bot with the highest local index.
        for (int i = _players.Count - 1; i >= 0; i--)
        {
            if (_players[i].IsBot)
            {
                //We don't want to readd a bot
                TryAddPlayerToRemovedList(_players[i]);
                _players.RemoveAt(i);
                // The bot target is reset to the real count, so FixMisplayedBot does not add the
                // removed bot back on the next Update.
                _previousBotCount = this.BotCount();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the roster with bots, then sets the four quadrants by list position. This relies on
    /// the list holding at least four entries after the loop.
    /// </summary>
    public void AddAllBots()
    {
        for (int i = 0; i < 4; ++i)
        {
            this.AddBot();
        }
        _players[0].Target.windowPosition = WindowPosition.TopLeft;
        _players[1].Target.windowPosition = WindowPosition.TopRight;
        _players[2].Target.windowPosition = WindowPosition.BottomLeft;
        _players[3].Target.windowPosition = WindowPosition.BottomRight;
    }

    public void RemoveAllBots()
    {
        // Four calls cover the four-player cap. Each extra call simply returns false once no bot
        // is left.
        for (int i = 0; i < 4; ++i)
        {
            this.RemoveBot();
        }
    }

    /// <summary>
    /// Use this to add a bot to the list of players
    /// </summary>
    /// <returns>returns the added bot</returns>
    public BotPlayer AddBot()
    {
        // A fourth entry is the limit, so with four players no bot is created and null is
        // returned.
        if (_players.Count > 3)
        {
            return null;
        }

        BotPlayer newPlayer = new BotPlayer(0.5f, _forDemo);
        // Placement runs before the bot joins the list, so inside
        // ConfigureTargetWindowsForAddition the IndexOf of the new bot is -1.
        ConfigureTargetWindowsForAddition(newPlayer);
        if (_players.Count == 0)
        {
            newPlayer.Target.windowPosition = WindowPosition.Fullscreen;
            this.SetMedian(newPlayer, WindowPosition.Fullscreen);
        }
        _players.Add(newPlayer);
        // Raising the target means FixMisplayedBot treats this bot as one that should stay.
        _previousBotCount++;
        return newPlayer;
    }

    /// <summary>
    /// Use this to add a user to the list of players
    /// </summary>
    /// <param name="gamer">The gamer to be added</param>
    /// <returns>Returns the added player. Returns null if no player was able to be added.</returns>
    public Player AddPlayer(Gamer gamer, bool isLocal)
    {
        // Signed-in profiles keep the controller they signed in on. Any other gamer, such as a
        // NetworkGamer, gets the next index that PlayerManager hands out.
        if (gamer is SignedInGamer)
        {
            return this.AddPlayer(gamer, isLocal, (gamer as SignedInGamer).PlayerIndex);
        }
        return this.AddPlayer(gamer, isLocal, PlayerManager.GetNextPlayerIndex(_forDemo));
    }

    public Player AddPlayer(Gamer gamer, bool isLocal, PlayerIndex playerIndex)
    {
        // A non-puppet player already bound to this controller index is taken out, so one physical
        // controller drives at most one player.
        for(int i = 0; i < _players.Count; ++i)
        {
            if (!_players[i].GetController().Puppet)
            {
                if (_players[i].GetController().playerIndex == playerIndex)
                {
                    TryAddPlayerToRemovedList(_players[i]);
                    _players.Remove(_players[i]);
                }
            }
        }
        // The cap is checked after the replacement above, so the displaced player does not count
        // against the new one.
        if (_players.Count > 3)
        {
            return null;
        }

        Player newPlayer = new Player(gamer, playerIndex, PlayerManager.GetNextColor(_forDemo), isLocal, _forDemo);
        // In split mode the newcomer gets a slot from the layout rules. In shared mode only the
        // first player gets fullscreen, and later players keep whatever Target position they were
        // built with.
        if (!_sharedScreen)
        {
            ConfigureTargetWindowsForAddition(newPlayer);
        }
        else if (_players.Count == 0)
        {
            newPlayer.Target.windowPosition = WindowPosition.Fullscreen;
            this.SetMedian(newPlayer, WindowPosition.Fullscreen);
        }
        _players.Add(newPlayer);
        // Tagging the gamer lets code that only has the Gamer find its player.
        gamer.Tag = newPlayer;
        return newPlayer;
    }

    /// <summary>
    /// Use this to remove a user from the list of players
    /// </summary>
    /// <param name="player"></param>
    public void RemovePlayer(Player player)
    {
        // Split mode, or a roster down to its last player, reshuffles the windows around the
        // leaver and calls player.Remove(). On this path the entry is not taken out of _players
        // except by the client branch below.
        if (_players.Contains(player))
        {
            if (!_sharedScreen || this._players.Count == 1)
            {
                ConfigureTargetWindowsForDeletion(player);
                player.Remove();
            }
            else
            {
                // In shared mode, if the leaver held the shared fullscreen view, every other
                // player is moved to fullscreen on both Target and Frame, so a shared view still
                // exists.
                if (player.GetWindowPosition() == WindowPosition.Fullscreen)
                {
                    foreach (Player p in _players)
                    {
                        if (p.GetWindowPosition() != WindowPosition.Fullscreen)
                        {
                            p.Target.windowPosition = WindowPosition.Fullscreen;
                            p.Frame.windowPosition = WindowPosition.Fullscreen;
                        }
                    }
                }
                TryAddPlayerToRemovedList(player);
                _players.Remove(player);
            }
        }
        // The colour index is handed back to PlayerManager even if the player was not in the list.
        PlayerManager.SetNonDemoColorIndex(player.colorIndex);
        if (player.IsBot)
        {
            // This keeps the bot target in step, so FixMisplayedBot does not re-add a bot that was
            // removed on purpose.
            _previousBotCount--;
        }
        // On a client the entry always leaves the list at once and is recorded, so the next host
        // configuration cannot rebuild it (see HasRecentlyRemovedPlayer).
        if (Environment.GetNetworkSession() != null)
        {
            if (!Environment.GetNetworkSession().IsHost)
            {
                TryAddPlayerToRemovedList(player);
                _players.Remove(player);
            }
        }
        
    }

    /// <summary>
    /// Raising the target makes FixMisplayedBot add a bot on a later Update when there is room and
    /// this machine is offline or the host.
    /// </summary>
    public void IncrementPreviousBotCount()
    {
        _previousBotCount++;
    }

    /// <summary>
    /// Corresponds the WorldWindow dimensions to its postion in the grid:
    /// T=Top, B=Bottom, L=Left, R=Right
    /// 
    /// T L R
    /// 
    /// B L R
    /// 
    /// T L
    /// 
    /// T R
    /// 
    /// B L
    /// 
    /// B R
    /// 
    /// Fullscreen
    /// 
    /// T
    /// 
    /// B
    /// 
    /// </summary>
    /// <param name="toSet"></param>
    /// <param name="windowPosition">The position on the grid</param>
    private void SetMedian(Player toSet, WindowPosition windowPosition)
    {
        // Stores a zero-size rectangle at the screen point the player's window grows from: a
        // corner, an edge midpoint, or the centre for fullscreen. On a 1280x720 back buffer,
        // BottomRight gives (1280, 720, 0, 0), TopCenter gives (640, 0, 0, 0) and Fullscreen gives
        // (640, 360, 0, 0). Other positions leave the frame unchanged. Callers apply this only to
        // the player being placed; players moved aside keep their old origin.
        switch (windowPosition)
        {
            case WindowPosition.BottomCenter:
                toSet.Frame.DefaultWindowResolution = new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 2,
                    Environment.GetGraphics().PreferredBackBufferHeight, 0, 0);
                break;
            case WindowPosition.BottomLeft:
                toSet.Frame.DefaultWindowResolution = new Rectangle(0,
                    Environment.GetGraphics().PreferredBackBufferHeight, 0, 0);
                break;
            case WindowPosition.BottomRight:
                toSet.Frame.DefaultWindowResolution = new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth,
                    Environment.GetGraphics().PreferredBackBufferHeight, 0, 0);
                break;
            case WindowPosition.Fullscreen:
                toSet.Frame.DefaultWindowResolution = new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 2,
                                    Environment.GetGraphics().PreferredBackBufferHeight / 2, 0, 0);
                break;
            case WindowPosition.TopCenter:
                toSet.Frame.DefaultWindowResolution = new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth / 2, 0, 0, 0);
                break;
            case WindowPosition.TopLeft:
                toSet.Frame.DefaultWindowResolution = new Rectangle(0, 0, 0, 0);
                break;
            case WindowPosition.TopRight:
                toSet.Frame.DefaultWindowResolution = new Rectangle(Environment.GetGraphics().PreferredBackBufferWidth, 0, 0, 0);
                break;
        }
    }


    /// <summary>
    /// Use this to check if a player is already participating
    /// </summary>
    /// <param name="g">A gamer corresponding to the player</param>
    /// <returns>True if the player is participating or false if the player is not</returns>
    public bool ContainsPlayer(Gamer g)
    {
        // Matching is by gamertag, with CompareTo returning 0 for equal tags. Bots are skipped, so
        // a bot never counts as the gamer.
        foreach (Player p in _players)
        {
            if (!p.IsBot && p.GetGamer().Gamertag.CompareTo(g.Gamertag) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Use this to get a player from a reference
    /// </summary>
    /// <param name="player">A reference corresponding to the player</param>
    /// <returns>The player or null if the player does not exist</returns>
    public Player GetPlayer(Player player)
    {
        // Matching uses IsPlayer rather than reference equality, and the instance returned is the
        // one held in the list.
        foreach (Player p in _players)
        {
            if (p.IsPlayer(player))
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Use this to get a player using it's gamer
    /// </summary>
    /// <param name="g">the gamer corresponding to the player</param>
    /// <returns>The player or null if the player does not exist</returns>
    public Player GetPlayer(Gamer g)
    {
        // A null gamer gives null. Players without a gamer or gamertag are skipped, and when
        // several players share a gamertag the first one in list order is returned.
        if (g == null)
        {
            return null;
        }
        foreach (Player p in _players)
        {
            if (p.GetGamer() == null || p.GetGamer().Gamertag == null)
            {
                continue;
            }
            if (p.GetGamer().Gamertag.CompareTo(g.Gamertag) == 0)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Determines where to place the new player on the screen based on the number and location of other players
    /// </summary>
    /// <param name="toAdd"> The player to add</param>
    private void ConfigureTargetWindowsForAddition(Player toAdd)
    {
        
        // Sorting first makes the IndexOf comparisons below reflect the final order. Count is the
        // roster size before the newcomer when called from AddBot or AddPlayer, but already
        // includes it when called from ClientConfigurePlayers, where it was inserted first. Only
        // toAdd gets a new frame origin through SetMedian; a player moved aside only has its
        // Target changed.
        this.SortPlayers();
        // A fourth player splits whichever centred row exists into left and right halves. The top
        // row is tried first, then the bottom row. If neither centred slot is found, the newcomer
        // takes BottomCenter.
        if (_players.Count == 3)
        {
            Player p = this.FindPlayerWithWindowPosition(WindowPosition.TopCenter);
            if (p != null)
            {
                // When toAdd is not yet in the list, IndexOf returns -1, so any existing player
                // sorts ahead of it and this branch is taken: the newcomer takes the left half and
                // p moves right.
                if (_players.IndexOf(p) > _players.IndexOf(toAdd))
                {
                    toAdd.Target.windowPosition = WindowPosition.TopLeft;
                    this.SetMedian(toAdd, WindowPosition.TopLeft);
                    p.Target.windowPosition = WindowPosition.TopRight;
                }
                else
                {
                    toAdd.Target.windowPosition = WindowPosition.TopRight;
                    this.SetMedian(toAdd, WindowPosition.TopRight);
                    p.Target.windowPosition = WindowPosition.TopLeft;
                }
                return;
            }
            p = this.FindPlayerWithWindowPosition(WindowPosition.BottomCenter);
            if (p == null)
            {
                toAdd.Target.windowPosition = WindowPosition.BottomCenter;
                this.SetMedian(toAdd, WindowPosition.BottomCenter);
            }
            else
            {
                if (_players.IndexOf(p) > _players.IndexOf(toAdd))
                {
                    toAdd.Target.windowPosition = WindowPosition.BottomLeft;
                    this.SetMedian(toAdd, WindowPosition.BottomLeft);
                    p.Target.windowPosition = WindowPosition.BottomRight;
                }
                else
                {
                    toAdd.Target.windowPosition = WindowPosition.BottomRight;
                    this.SetMedian(toAdd, WindowPosition.BottomRight);
                    p.Target.windowPosition = WindowPosition.BottomLeft;
                }
            }
            return;
        }
        // A third player takes the top row if it is free. Otherwise it shares a row with a centred
        // player, going left of the top player if that player sorts after it, or else completing
        // the bottom row.
        if (_players.Count == 2)
        {
            Player p = FindPlayerWithWindowPosition(WindowPosition.TopCenter);
            if (p == null)
            {
                toAdd.Target.windowPosition = WindowPosition.TopCenter;
                this.SetMedian(toAdd, WindowPosition.TopCenter);
                return;
            }
            else
            {
                if (_players.IndexOf(p) > _players.IndexOf(toAdd))
                {
                    toAdd.Target.windowPosition = WindowPosition.TopLeft;
                    this.SetMedian(toAdd, WindowPosition.TopLeft);
                    p.Target.windowPosition = WindowPosition.TopRight;
                }
                else
                {
                    p = this.FindPlayerWithWindowPosition(WindowPosition.BottomCenter);
                    if (p == null)
                    {
                        toAdd.Target.windowPosition = WindowPosition.BottomCenter;
                        this.SetMedian(toAdd, WindowPosition.BottomCenter);
                    }
                    else
                    {
                        if (_players.IndexOf(p) > _players.IndexOf(toAdd))
                        {
                            toAdd.Target.windowPosition = WindowPosition.BottomLeft;
                            this.SetMedian(toAdd, WindowPosition.BottomLeft);
                            p.Target.windowPosition = WindowPosition.BottomRight;
                        }
                        else
                        {
                            toAdd.Target.windowPosition = WindowPosition.BottomRight;
                            this.SetMedian(toAdd, WindowPosition.BottomRight);
                            p.Target.windowPosition = WindowPosition.BottomLeft;
                        }
                    }
                }
            }
            return;
        }

        // A second player splits the fullscreen view into top and bottom halves, with the one that
        // sorts first on top. For example, from AddBot the bot's IndexOf is -1, so the bot goes
        // top and the existing player goes bottom.
        if (_players.Count == 1)
        {
            Player p = FindPlayerWithWindowPosition(WindowPosition.Fullscreen);
            if (p == null)
            {
                toAdd.Target.windowPosition = WindowPosition.Fullscreen;
                this.SetMedian(toAdd, WindowPosition.Fullscreen);
            }
            else
            {
                if (_players.IndexOf(p) > _players.IndexOf(toAdd))
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                    toAdd.Target.windowPosition = WindowPosition.TopCenter;
                    this.SetMedian(toAdd, WindowPosition.TopCenter);
                }
                else
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                    toAdd.Target.windowPosition = WindowPosition.BottomCenter;
                    this.SetMedian(toAdd, WindowPosition.BottomCenter);
                }
            }
            return;
        }
        // The first player always gets the whole screen.
        if (_players.Count == 0)
        {
            toAdd.Target.windowPosition = WindowPosition.Fullscreen;
            this.SetMedian(toAdd, WindowPosition.Fullscreen);
        }
    }

    /// <summary>
    /// Use this to find a player at a specified window position
    /// </summary>
    /// <param name="windowPosition"></param>
    private Player FindPlayerWithWindowPosition(WindowPosition windowPosition)
    {
        // Returns the first player in list order at that position, or null if none is there.
        foreach (Player p in _players)
        {
            if (p.GetWindowPosition() == windowPosition)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Use this to reconfigure window positions around a player who is about to be removed
    /// </summary>
    /// <param name="toGetRidOf">The player who is about to be removed</param>
    private void ConfigureTargetWindowsForDeletion(Player toGetRidOf)
    {
        // Count still includes the leaver, so 4 means three will remain. The leaver's row partner
        // widens to fill the row; for example, losing TopLeft turns TopRight into TopCenter.
        if (_players.Count == 4)
        {
            if (toGetRidOf.GetWindowPosition() == WindowPosition.TopLeft)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.TopRight);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.TopRight)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.TopLeft);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.BottomLeft)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.BottomRight);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.BottomRight)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.BottomLeft);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                }
            }
        }
        else if (_players.Count == 3)
        {
            // Going from three to two players, the two survivors must end up as TopCenter and
            // BottomCenter. If a half-width pair remains in one row, its left member takes the top
            // and its right member takes the bottom.
            if (toGetRidOf.GetWindowPosition() == WindowPosition.BottomCenter)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.TopLeft);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                }
                p = FindPlayerWithWindowPosition(WindowPosition.TopRight);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.TopLeft)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.TopRight);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.TopRight)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.TopLeft);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.BottomLeft)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.BottomRight);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.BottomRight)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.BottomLeft);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.TopCenter)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.BottomLeft);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.TopCenter;
                }
                p = FindPlayerWithWindowPosition(WindowPosition.BottomRight);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.BottomCenter;
                }
            }
        }
        else if (_players.Count == 2)
        {
            // Going from two to one, the survivor takes the whole screen. With one player nothing
            // changes here, and ManageWindowFrames later restores fullscreen if needed.
            if (toGetRidOf.GetWindowPosition() == WindowPosition.TopCenter)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.BottomCenter);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.Fullscreen;
                }
            }
            else if (toGetRidOf.GetWindowPosition() == WindowPosition.BottomCenter)
            {
                Player p = FindPlayerWithWindowPosition(WindowPosition.TopCenter);
                if (p != null)
                {
                    p.Target.windowPosition = WindowPosition.Fullscreen;
                }
            }
        }
    }

    /// <summary>
    /// Removes dead players from player list
    /// </summary>
    private void CleanUpRemoved()
    {
        // Removing from a list inside foreach would break the enumeration, so each dead player
        // ends that pass with break and the scan starts again until a full pass removes nothing.
        bool removedOne = true;
        while (removedOne)
        {
            removedOne = false;
            foreach (Player p in _players)
            {
                if (p.IsDead())
                {
                    TryAddPlayerToRemovedList(p);
                    _players.Remove(p);
                    removedOne = true;
                    break;
                }
            }
        }
        // The --i after each RemoveAt keeps the index on the entry that slid into the freed slot.
        for (int i = 0; i < _removedPlayers.Count; ++i)
        {
            if (_removedPlayers[i].HasExpired)
            {
                _removedPlayers.RemoveAt(i);
                --i;
            }
            else
            {
                // A record whose player is back in the roster is dropped, so that player is
                // accepted from host updates again.
                bool playerFound = false;
                foreach (Player p in _players)
                {
                    if (_removedPlayers[i].player != null && _removedPlayers[i].player.IsPlayer(p))
                    {
                        playerFound = true;
                        break;
                    }
                }
                if (playerFound)
                {
                    _removedPlayers.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    private void TryAddPlayerToRemovedList(Player p)
    {
        // Only local human players are recorded. A player whose gamer is the network host is never
        // recorded.
        if (!p.IsBot && !(p is BotPlayer) && p.isLocal())
        {
            if (p.GetGamer() is NetworkGamer)
            {
                if ((p.GetGamer() as NetworkGamer).IsHost)
                {
                    return;
                }
            }
            // Any older record for the same player is removed first, so each player has at most
            // one record.
            for (int i = 0; i < _removedPlayers.Count; ++i)
            {
                if (_removedPlayers[i].player != null && _removedPlayers[i].player.IsPlayer(p))
                {
                    _removedPlayers.RemoveAt(i);
                    --i;
                }
            }
            _removedPlayers.Add(new RemovedPlayer(p));
        }
    }

    /// <summary>
    /// Records a bare local index, which IDCleanUp uses when it renumbers a player.
    /// HasRecentlyRemovedPlayer matches these records against GetLocalID. Negative indices are
    /// ignored, and earlier records with the same index are replaced.
    /// </summary>
    private void TryAddPlayerToRemovedList(int playerIndex)
    {
        if (playerIndex >= 0)
        {
            for (int i = 0; i < _removedPlayers.Count; ++i)
            {
                if (_removedPlayers[i].Index == playerIndex)
                {
                    _removedPlayers.RemoveAt(i);
                    --i;
                }
            }
            _removedPlayers.Add(new RemovedPlayer(playerIndex));
        }
    }

    public void ClearScores()
    {
        foreach (Player p in _players)
        {
            p.Score = 0;
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers that change it change the roster
    /// directly.
    /// </summary>
    public List<Player> GetPlayers()
    {
        return _players;
    }

    /// <summary>
    /// In split mode, picks the frame with the largest DefaultWindowResolution area. Starting from
    /// Int32.MinValue means even an area of 0 is chosen, and the strict &gt; keeps the first player
    /// on ties. With the zero-size rectangles that SetMedian writes, that means the first player's
    /// frame. An empty roster gives null.
    /// </summary>
    public WorldWindow GetSharedWindow()
    {
        if (!_sharedScreen)
        {
            WorldWindow returnval = null;
            int mostLikelyWindow = Int32.MinValue;
            foreach (Player p in _players)
            {
                if (p.Frame.DefaultWindowResolution.Width * p.Frame.DefaultWindowResolution.Height > mostLikelyWindow)
                {
                    mostLikelyWindow = p.Frame.DefaultWindowResolution.Width * p.Frame.DefaultWindowResolution.Height;
                    returnval = p.Frame;
                }
            }
            return returnval;
        }
        // In shared mode the shared window is the fullscreen player's frame, or null if no player
        // is fullscreen.
        Player player = this.FindPlayerWithWindowPosition(WindowPosition.Fullscreen);
        if (player != null)
        {
            return player.Frame;
        }
        return null;
    }

    /// <summary>
    /// Counts the IsBot flag, so a non-BotPlayer that is flagged as a bot is counted too.
    /// </summary>
    public int BotCount()
    {
        int retval = 0;
        foreach (Player p in _players)
        {
            if (p.IsBot)
            {
                ++retval;
            }
        }
        return retval;
    }

    /// <summary>
    /// Tied scores share a rank, and the next rank skips past the tie. For scores 10, 7, 10 and 3,
    /// the first pass gives both 10s rank 1 and moves rank to 3, then 7 gets 3 and 3 gets 4. All
    /// ranks are cleared to -1 first so that players ranked in an earlier call are scored again.
    /// </summary>
    public void AssignRanks()
    {
        int rank = 1;
        foreach (Player p in _players)
        {
            p.Rank = -1;
        }
        // Each pass ranks at least one player: even a score of Int32.MinValue matches the starting
        // value. The loop therefore ends, and an empty roster skips it.
        while (!this.AllPlayersHaveRank())
        {
            int highestScoreWithoutRank = Int32.MinValue;
            int numberOfPlayersWithRank = 0;
            foreach (Player p in _players)
            {
                if (p.Score > highestScoreWithoutRank)
                {
                    if (p.Rank == -1)
                    {
                        highestScoreWithoutRank = p.Score;
                    }
                }
            }
            foreach (Player p in _players)
            {
                if (p.Rank == -1)
                {
                    if (p.Score == highestScoreWithoutRank)
                    {
                        p.Rank = rank;
                        ++numberOfPlayersWithRank;
                    }
                }
            }
            rank += numberOfPlayersWithRank;
        }
    }

    private bool AllPlayersHaveRank()
    {
        foreach (Player p in _players)
        {
            if (p.Rank == -1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Puts humans before bots by swapping whenever a bot sits ahead of a human. This can also
    /// change the order among humans, which the later passes settle.
    /// </summary>
    public void SortPlayers()
    {
        //BOTS LAST
        for (int i = 0; i < _players.Count - 1; ++i)
        {
            for (int j = i + 1; j < _players.Count; ++j)
            {
                if (_players[i].IsBot && !_players[j].IsBot)
                {
                    Player temp = _players[i];
                    _players[i] = _players[j];
                    _players[j] = temp;
                }
            }
        }
        //BOTS INDEX
        for (int i = 0; i < _players.Count - 1; ++i)
        {
            for (int j = i + 1; j < _players.Count; ++j)
            {
                if (_players[i].IsBot && _players[j].IsBot && _players[i].GetLocalIndex() > _players[j].GetLocalIndex())
                {
                    Player temp = _players[i];
                    _players[i] = _players[j];
                    _players[j] = temp;
                }
            }
        }

        // For each signed-in profile, the player on that profile's own controller is given
        // LocalIndex 0. It swaps indices with the same-gamertag player that held 0, so extra
        // players under that gamertag get the other indices.
        foreach (SignedInGamer s in SignedInGamer.SignedInGamers)
        {
            if (s != null)
            {
                foreach (Player p in _players)
                {
                    if (p != null)
                    {
                        if (!p.IsBot && p.GetGamer() != null)
                        {
                            if (p.GetGamer().Gamertag.Equals(s.Gamertag))
                            {
                                if (p.GetController() != null)
                                {
                                    if (p.GetController().playerIndex == s.PlayerIndex)
                                    {
                                        if (p.LocalIndex != 0)
                                        {
                                            foreach (Player p2 in _players)
                                            {
                                                if (p2 != null)
                                                {
                                                    if (p2.LocalIndex == 0)
                                                    {
                                                        if (p2.GetGamer() != null)
                                                        {
                                                            if (p2.GetGamer().Gamertag.Equals(p.GetGamer().Gamertag))
                                                            {
                                                                int temp = p.LocalIndex;
                                                                p.LocalIndex = p2.LocalIndex;
                                                                p2.LocalIndex = temp;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //USERS NAME
        for (int i = 0; i < _players.Count - 1; ++i)
        {
            for (int j = i + 1; j < _players.Count; ++j)
            {
                if (!_players[i].IsBot && !_players[j].IsBot)
                {
                    if (_players[i].isLocal() && _players[j].isLocal())
                    {
                        if (_players[i].GetController() != null && _players[j].GetController() != null)
                        {
                            if (_players[i].GetLocalIndex() > _players[j].GetLocalIndex())
                            {
                                Player temp = _players[i];
                                _players[i] = _players[j];
                                _players[j] = temp;
                            }
                        }
                    }
                    else
                    {
                        if (_players[i].GetGamer().Gamertag.CompareTo(_players[j].GetGamer().Gamertag) > 0 || ((_players[i].GetGamer().Gamertag.CompareTo(_players[j].GetGamer().Gamertag) == 0) && _players[i].GetLocalIndex() > _players[j].GetLocalIndex()))
                        {
                            Player temp = _players[i];
                            _players[i] = _players[j];
                            _players[j] = temp;
                        }
                    }
                }
            }
        }
    }

    public void ServerConfigurePlayers(List<PlayerStruct> config)
    {
        // Runs only on the host. Each PlayerStruct either refreshes its matching player or creates
        // one for a remote gamer.
        if (Environment.GetNetworkSession() != null && Environment.GetNetworkSession().IsHost)
        {
            foreach (PlayerStruct ps in config)
            {
                bool gotPlayerStruct = false;

                foreach (Player p in _players)
                {
                    // A matched player has its TTL reset. Remote players take colour, total score,
                    // ready and dying state from the struct, while local players keep their own.
                    // Every matched player takes the controller packet.
                    if (p.IsPlayer(ps))
                    {
                        gotPlayerStruct = true;
                        p.TTLReset();
                        if (!p.isLocal())
                        {
                            p.colorIndex = ps.GetColorIndex();
                            p.SetTotalScore(ps.GetTotalScore());
                            p.IsReady = ps.IsReady();
                            p.IsDying = ps.IsDying();
                        }
                        p.GetController().Packet = ps.GetController();
                        break;
                    }
                }

                //If the player was not on this computer, create his player object
                if (!gotPlayerStruct)
                {
                    // A gamer ID is the gamer's position in the session's AllGamers. When no
                    // player matches and there is room, the gamer at that position is added.
                    if (_players.Count < 4)
                    {
                        NetworkGamer networkG = null;
                        foreach (NetworkGamer g in Environment.GetNetworkSession().AllGamers)
                        {
                            if (Environment.GetNetworkSession().AllGamers.IndexOf(g) == ps.GetGamerID())
                            {
                                networkG = g;
                                break;
                            }
                        }
                        if (networkG != null)
                        {
                            // AddPlayer appends to the list, so Last() is the player just created.
                            Player p = AddPlayer(networkG, false);
                            if (p != null)
                            {
                                _players.Last().MakePlayer(ps);
                            }
                        }
                    }
                }
            }

            // For every gamer that appears in the config, any of that gamer's players no longer
            // listed are dropped. Gamers with no entries at all are left alone by this step.
            List<int> gamerIDs = new List<int>();
            foreach (PlayerStruct ps in config)
            {
                if (!gamerIDs.Contains(ps.GetGamerID()))
                {
                    gamerIDs.Add(ps.GetGamerID());
                }
            }
            foreach (int ID in gamerIDs)
            {
                for (int i = 0; i < _players.Count; ++i)
                {
                    if (_players[i].GetGamer() is NetworkGamer)
                    {
                        if (Environment.GetNetworkSession().AllGamers.IndexOf(_players[i].GetGamer() as NetworkGamer) == ID)
                        {
                            bool gotPlayerStruct = false;
                            foreach (PlayerStruct ps in config)
                            {
                                if (_players[i].IsPlayer(ps))
                                {
                                    gotPlayerStruct = true;
                                    break;
                                }
                            }
                            if (!gotPlayerStruct)
                            {
                                _players.RemoveAt(i);
                                --i;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A record holding a player is matched with IsPlayer. A record holding only an index is
    /// matched against the struct's local ID.
    /// </summary>
    private bool HasRecentlyRemovedPlayer(PlayerStruct ps)
    {
        foreach (RemovedPlayer player in _removedPlayers)
        {
            if (player.player != null)
            {
                if (player.player.IsPlayer(ps))
                {
                    return true;
                }
            }
            else
            {
                if (player.Index == ps.GetLocalID())
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void ClientConfigurePlayers(List<PlayerStruct> config)
    {
        // Runs only on a client. It grows the roster until it has as many entries as the config.
        // Config entries that match recently removed players are deleted from the caller's list,
        // which lets the loop condition be met.
        if (Environment.GetNetworkSession() != null && !Environment.GetNetworkSession().IsHost)
        {
            byte attempts = 0;
            while (_players.Count < config.Count)
            {
                // attempts counts passes. The session is destroyed when the check runs with
                // attempts at 121, after 121 passes that did not fill the roster. The byte never
                // reaches its limit before that.
                if (attempts++ > 120)
                {
                    Environment.DestroyBrokenSession();
                    return;
                }
                // indexToStartInsert tracks the config position, so a missing player is inserted
                // at the same list position it has in the host's config.
                int indexToStartInsert = 0;
                for (int j = 0; j < config.Count; ++j)
                {
                    PlayerStruct ps = config[j];
                    bool playerNotInList = true;
                    foreach (Player p in _players)
                    {
                        // This check runs only inside the loop over players, so an empty roster
                        // never drops config entries. Decrementing j and indexToStartInsert
                        // cancels the increments that follow, because the config has shifted down
                        // by one.
                        if (HasRecentlyRemovedPlayer(ps))
                        {
                            config.Remove(ps);
                            playerNotInList = false;
                            --indexToStartInsert;
                            --j;
                            break;
                        }
                        else if (p.IsPlayer(ps))
                        {
                            playerNotInList = false;
                            break;
                        }
                    }
                    if (playerNotInList)
                    {
                        NetworkGamer networkG = null;
                        foreach (NetworkGamer g in Environment.GetNetworkSession().AllGamers)
                        {
                            if (Environment.GetNetworkSession().AllGamers.IndexOf(g) == ps.GetGamerID())
                            {
                                networkG = g;
                                break;
                            }
                        }
                        if (networkG != null)
                        {
                            // The insert position is clamped to the list length, so an entry
                            // beyond the current end is appended.
                            indexToStartInsert = Math.Min(indexToStartInsert, _players.Count);
                            if (_players.Count < 4)
                            {
                                if (ps.IsBot())
                                {
                                    _players.Insert(Math.Min(indexToStartInsert, _players.Count), new BotPlayer(0.5f,_forDemo));
                                }
                                else
                                {
                                    _players.Insert(Math.Min(indexToStartInsert, _players.Count), new Player(networkG, PlayerIndex.One, Color.Red, false, _forDemo));
                                }
                                // The new player is already in the list when placement runs, so
                                // the layout rules compare real list positions.
                                _players[indexToStartInsert].MakePlayer(ps);
                                ConfigureTargetWindowsForAddition(_players[indexToStartInsert]);
                            }
                        }
                    }
                    ++indexToStartInsert;
                }
            }
            // Every player that matches a config entry is refreshed from it, not just the ones
            // added above.
            for (int j = 0; j < config.Count; ++j)
            {
                for (int i = 0; i < _players.Count; ++i)
                {
                    if (_players[i].IsPlayer(config[j]))
                    {
                        _players[i].MakePlayer(config[j]);
                        break;
                    }
                }
            }
            if (!_forDemo)
            {
                // At most one timed-out player is removed per call, through RemovePlayer. The
                // early return avoids scanning a list that RemovePlayer has just changed.
                for (int i = 0; i < _players.Count; ++i)
                {
                    if (_players[i].TTLDeleted())
                    {
                        RemovePlayer(_players[i]);
                        return;
                    }
                }
            }
        }
    }

    public void ResetBots()
    {
        // A player flagged IsBot that is not a BotPlayer loses the flag. A real BotPlayer is
        // reset.
        foreach (Player p in _players)
        {
            if (p.IsBot)
            {
                if (!(p is BotPlayer))
                {
                    p.IsBot = false;
                }
                if (p is BotPlayer)
                {
                    (p as BotPlayer).Reset();
                }
            }
        }
    }

    public bool ContainsBot()
    {
        foreach (Player p in _players)
        {
            if (p.IsBot)
            {
                return true;
            }
        }
        return false;
    }

    private void CheckForNoLocalPlayers()
    {
        // The session is destroyed only when every player has a NetworkGamer and none of them is a
        // local human. Any player without a NetworkGamer, such as a bot whose gamer is not one,
        // ends the check early. Demo rosters and empty rosters are skipped.
        if (_players.Count > 0 && !_forDemo)
        {
            foreach (Player p in _players)
            {
                if (!(p.GetGamer() is NetworkGamer))
                {
                    return;
                }
                if ((p.GetGamer() as NetworkGamer).IsLocal && !p.IsBot && !(p is BotPlayer))
                {
                    return;
                }
            }
            _players.Clear();
            Environment.DestroyBrokenSession();
        }
    }

    /// <summary>
    /// The order matters. Dead and renumbered players are settled before sorting, the toggled index
    /// is clamped after removals, and ManageWindowFrames runs after SortPlayers because its
    /// fallback layout assigns slots by list position.
    /// </summary>
    public void Update()
    {
        CheckForNoLocalPlayers();
        this.CleanUpRemoved();
        IDCleanUp();
        SortPlayers();
        ManageToggledIndex();
        this.ManageWindowFrames();
        foreach (Player p in _players)
        {
            if (p.IsBot)
            {
                // A player flagged IsBot that is not a BotPlayer loses the flag and is updated as
                // a human.
                if (!(p is BotPlayer))
                {
                    p.IsBot = false;
                    p.Update();
                }
                else
                {
                    (p as BotPlayer).Update();
                }
            }
            else
            {
                p.Update();
            }
        }

        if (!_forDemo)
        {
            // Remote players whose TTL has run out leave the list. Local players are not removed
            // this way.
            for (int i = 0; i < _players.Count; ++i)
            {
                if (_players[i].TTLDeleted() && !_players[i].isLocal())
                {
                    TryAddPlayerToRemovedList(_players[i]);
                    _players.Remove(_players[i]);
                    --i;
                }
            }
            for (int i = 0; i < _players.Count; ++i)
            {
                if (_players[i].GetGamer() != null)
                {
                    // Humans whose gamer object has been disposed, for example after leaving the
                    // session, leave the list.
                    if (!_players[i].IsBot && _players[i].GetGamer().IsDisposed)
                    {
                        TryAddPlayerToRemovedList(_players[i]);
                        _players.Remove(_players[i]);
                        --i;
                    }
                }
            }
        }


        // When two players share a colour, the later one in list order gets a fresh colour from
        // PlayerManager.
        for (int i = 0; i < _players.Count - 1; ++i)
        {
            for (int j = i + 1; j < _players.Count; ++j)
            {
                if (_players[i].color.Equals(_players[j].color))
                {
                    _players[j].color = PlayerManager.GetNextColor(_forDemo);
                }
            }
        }
        FixMisplayedBot();
        FixUnnecessaryRumbling();
    }

    private void FixUnnecessaryRumbling()
    {
        // A controller index that drives no non-puppet player has its vibration stopped if a
        // standard gamepad is connected there. This keeps a departed player's pad from rumbling.
        for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; ++i)
        {
            bool foundUseForController = false;
            foreach (Player p in _players)
            {
                if (p != null)
                {
                    if (p.GetController() != null)
                    {
                        if (p.GetController().playerIndex == i && !p.GetController().Puppet)
                        {
                            foundUseForController = true;
                            break;
                        }
                    }
                }
            }
            if (!foundUseForController)
            {
                GamePadCapabilities capabilities = GamePad.GetCapabilities(i);
                if (capabilities.IsConnected && capabilities.GamePadType == GamePadType.GamePad)
                {
                    GamePad.SetVibration(i, 0, 0);
                }
            }
        }
    }

    public void MakeSpaceForJoiningPlayer()
    {
        // Only offline or on the host: with four players, the last bot in list order is removed to
        // free a slot. The bot target is not lowered, so if no one joins and the roster drops to
        // three, FixMisplayedBot adds the bot back.
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            if (_players.Count > 3)
            {
                for (int i = _players.Count - 1; i >= 0; --i)
                {
                    if (_players[i].IsBot)
                    {
                        TryAddPlayerToRemovedList(_players[i]);
                        _players.RemoveAt(i);
                        return;
                    }
                }
            }
        }
    }

    private void FixMisplayedBot()
    {
        // Only offline or on the host. The room check is made once before the loop.
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            if (_players.Count < 4)
            {
                // AddBot raises _previousBotCount and the decrement undoes that, so each pass
                // raises only BotCount. For example, with two bots and a target of 3, one bot is
                // added and the loop stops. If AddBot returns null, the decrement alone lowers the
                // target, so the loop still ends.
                while (this.BotCount() < _previousBotCount)
                {
                    this.AddBot();
                    _previousBotCount--;
                }
            }
            for (int i = 0; i < _players.Count; ++i)
            {
                // Players flagged as bots but not built as BotPlayer are replaced by new BotPlayer
                // objects that keep the demo flag.
                if (_players[i].IsBot && !(_players[i] is BotPlayer))
                {
                    _players[i] = new BotPlayer(0.5f, _players[i].isDemoPlayer);
                }
            }
        }
    }

    /// <summary>
    /// Renumbers the local indices of each gamertag's human players to 0, 1, 2 and so on, and does
    /// the same for the bots. For example, a gamertag with indices {0, 2} has 2 changed to 1. The
    /// old index 2 is recorded, so a host entry with local ID 2 is then ignored by
    /// ClientConfigurePlayers.
    /// </summary>
    private void IDCleanUp()
    {
        if (!_forDemo)
        {
            List<string> allNames = new List<string>();
            foreach (Player p in _players)
            {
                if (!p.IsBot && p.GetGamer() != null)
                {
                    if (!allNames.Contains(p.GetGamer().Gamertag))
                    {
                        allNames.Add(p.GetGamer().Gamertag);
                    }
                }
            }

            foreach (string str in allNames)
            {
                List<int> playerIDs = new List<int>();
                foreach (Player p in _players)
                {
                    if (!p.IsBot && p.GetGamer() != null)
                    {
                        if (p.GetGamer().Gamertag.Equals(str))
                        {
                            playerIDs.Add(p.LocalIndex);
                        }
                    }
                }
                playerIDs.Sort();
                if (!IDsAreSequential(playerIDs))
                {
                    for (int i = 0; i < playerIDs.Count; ++i)
                    {
                        // For duplicate indices {0, 0}, position 1 holds 0, so the first player
                        // found with index 0 becomes 1, leaving one player at 0 and one at 1.
                        if (playerIDs[i] != i)
                        {
                            foreach (Player p in _players)
                            {
                                if (!p.IsBot && p.GetGamer() != null)
                                {
                                    if (p.GetGamer().Gamertag.Equals(str) && p.LocalIndex == playerIDs[i])
                                    {
                                        TryAddPlayerToRemovedList(p.LocalIndex);
                                        p.LocalIndex = i;
                                        playerIDs[i] = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }



            // Bots are renumbered the same way but not recorded, because TryAddPlayerToRemovedList
            // is not called for them.
            List<int> botIDs = new List<int>();
            foreach (Player p in _players)
            {
                if (p.IsBot)
                {
                    botIDs.Add(p.LocalIndex);
                }
            }
            botIDs.Sort();
            if (!IDsAreSequential(botIDs))
            {
                for (int i = 0; i < botIDs.Count; ++i)
                {
                    if (botIDs[i] != i)
                    {
                        foreach (Player p in _players)
                        {
                            if (p.IsBot)
                            {
                                if (p.LocalIndex == botIDs[i])
                                {
                                    p.LocalIndex = i;
                                    botIDs[i] = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// True only when the sorted list is exactly 0, 1, 2 and so on. For example, {0, 1, 3} fails at
    /// 3. An empty list counts as sequential.
    /// </summary>
    private bool IDsAreSequential(List<int> ids)
    {
        int index = -1;
        foreach (int i in ids)
        {
            if (i != ++index)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Repairs Target positions whose set does not match the roster size, reassigning them by list
    /// order. Nothing changes while any player is dying, so the layout holds still during that
    /// state. Frames are not touched here.
    /// </summary>
    private void ManageWindowFrames()
    {
        foreach (Player p in _players)
        {
            if (p.IsDying)
            {
                return;
            }
        }
        // Four players need all four quadrants. If any quadrant is empty, the list order fills
        // them top-left, top-right, bottom-left, bottom-right.
        if (_players.Count == 4)
        {
            bool[] occupied = new bool[4];
            for (int i = 0; i < _players.Count; ++i)
            {
                if (_players[i].Target.windowPosition == WindowPosition.BottomLeft)
                {
                    occupied[0] = true;
                }
                else if (_players[i].Target.windowPosition == WindowPosition.BottomRight)
                {
                    occupied[1] = true;
                }
                else if (_players[i].Target.windowPosition == WindowPosition.TopLeft)
                {
                    occupied[2] = true;
                }
                else if (_players[i].Target.windowPosition == WindowPosition.TopRight)
                {
                    occupied[3] = true;
                }
            }
            if (!occupied[0] || !occupied[1] || !occupied[2] || !occupied[3])
            {
                this._players[0].Target.windowPosition = WindowPosition.TopLeft;
                this._players[1].Target.windowPosition = WindowPosition.TopRight;
                this._players[2].Target.windowPosition = WindowPosition.BottomLeft;
                this._players[3].Target.windowPosition = WindowPosition.BottomRight;
            }
            return;
        }
        // Three players may use either of two layouts: TopCenter with a bottom pair, or a top pair
        // with BottomCenter. The second check only runs when the first fails, and if both fail the
        // players are set to TopCenter, BottomLeft and BottomRight.
        if (_players.Count == 3)
        {
            bool[] occupied = new bool[3];
            for (int i = 0; i < _players.Count; ++i)
            {
                if (_players[i].Target.windowPosition == WindowPosition.BottomLeft)
                {
                    occupied[0] = true;
                }
                else if (_players[i].Target.windowPosition == WindowPosition.BottomRight)
                {
                    occupied[1] = true;
                }
                else if (_players[i].Target.windowPosition == WindowPosition.TopCenter)
                {
                    occupied[2] = true;
                }
            }
            if (!occupied[0] || !occupied[1] || !occupied[2])
            {
                occupied = new bool[3];
                for (int i = 0; i < _players.Count; ++i)
                {
                    if (_players[i].Target.windowPosition == WindowPosition.TopLeft)
                    {
                        occupied[0] = true;
                    }
                    else if (_players[i].Target.windowPosition == WindowPosition.TopRight)
                    {
                        occupied[1] = true;
                    }
                    else if (_players[i].Target.windowPosition == WindowPosition.BottomCenter)
                    {
                        occupied[2] = true;
                    }
                }
            }
            if (!occupied[0] || !occupied[1] || !occupied[2])
            {
                this._players[0].Target.windowPosition = WindowPosition.TopCenter;
                this._players[1].Target.windowPosition = WindowPosition.BottomLeft;
                this._players[2].Target.windowPosition = WindowPosition.BottomRight;
            }
            return;
        }
        // Two players must hold TopCenter and BottomCenter. Otherwise the first in the list goes
        // on top.
        if (_players.Count == 2)
        {
            bool[] occupied = new bool[2];
            for (int i = 0; i < _players.Count; ++i)
            {
                if (_players[i].Target.windowPosition == WindowPosition.BottomCenter)
                {
                    occupied[0] = true;
                }
                else if (_players[i].Target.windowPosition == WindowPosition.TopCenter)
                {
                    occupied[1] = true;
                }
            }
            if (!occupied[0] || !occupied[1])
            {
                this._players[0].Target.windowPosition = WindowPosition.TopCenter;
                this._players[1].Target.windowPosition = WindowPosition.BottomCenter;
            }
            return;
        }
        if (_players.Count == 1)
        {
            if (_players[0].Target.windowPosition != WindowPosition.Fullscreen)
            {
                _players[0].Target.windowPosition = WindowPosition.Fullscreen;
            }
        }
    }

    public void Draw()
    {
        // Players draw in list order, so a later player's view is drawn after an earlier one.
        foreach (Player p in _players)
        {
            p.Draw();
        }
    }
}
