/*
 * Stands in for Microsoft.Xna.Framework.GamerServices: the console's profile sign-in, the Guide and
 * the marketplace, which this machine does not have. Profiles are local: ShowSignIn signs them in
 * from the setting PARTYGAME_GAMERTAG (a comma-separated list of gamertags; the first goes to
 * PlayerIndex.One, the next to PlayerIndex.Two and so on; "Player" when unset), so two copies of the
 * game on one machine differ by their setting. The game stays in trial mode: nothing here sells it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>Environment adds it to its components; the services here need no per-frame work.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        // Unpaid, always. Nothing in the program, its settings or its start writes this field.
        private static bool isTrialMode = true;

        public static bool IsTrialMode { get { return isTrialMode; } }

        /// <summary>No Guide overlay exists here, so it is never in front of the game.</summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// Signs in, at once, one local profile for each gamertag in PARTYGAME_GAMERTAG, up to
        /// paneCount, on PlayerIndex.One onwards; indices and gamertags already signed in are skipped.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            string[] gamertags = (System.Environment.GetEnvironmentVariable("PARTYGAME_GAMERTAG") ?? "").Split(',');
            for (int i = 0; i < gamertags.Length && i < paneCount && i < 4; i++)
            {
                string gamertag = Gamer.PlainGamertag(gamertags[i]);
                if (gamertag.Length == 0)
                    gamertag = i == 0 ? "Player" : "Player " + (i + 1);
                bool taken = false;
                foreach (SignedInGamer gamer in Gamer.signedIn)
                    taken |= gamer.PlayerIndex == (PlayerIndex)i || gamer.Gamertag == gamertag;
                if (!taken)
                    Gamer.signedIn.Add(new SignedInGamer(gamertag, (PlayerIndex)i));
            }
        }

        /// <summary>There is no marketplace: nothing is sold and the game stays in trial.</summary>
        public static void ShowMarketplace(PlayerIndex player) { }

        /// <summary>There is no message service: nothing is sent.</summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients) { }
    }

    /// <summary>
    /// A gamer known by its gamertag. Subclasses (the local profiles here, the session gamers of
    /// Microsoft.Xna.Framework.Net) pass the gamertag to the constructor and may mark themselves disposed.
    /// </summary>
    public abstract class Gamer
    {
        internal static readonly List<SignedInGamer> signedIn = new List<SignedInGamer>();
        private static readonly ReadOnlyCollection<SignedInGamer> signedInView = signedIn.AsReadOnly();

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        /// <summary>The local profiles signed in so far, in the order they signed in.</summary>
        public static ReadOnlyCollection<SignedInGamer> SignedInGamers { get { return signedInView; } }

        public virtual string Gamertag { get; protected set; }

        public virtual object Tag { get; set; }

        public virtual bool IsDisposed { get; protected set; }

        /// <summary>Printable ASCII only (the game's font holds no more), at most 15 characters, trimmed.</summary>
        internal static string PlainGamertag(string text)
        {
            char[] chars = text.Trim().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] < ' ' || chars[i] > '~')
                    chars[i] = '?';
            string gamertag = new string(chars);
            return gamertag.Length > 15 ? gamertag.Substring(0, 15).TrimEnd() : gamertag;
        }
    }

    /// <summary>A local profile signed in on one controller.</summary>
    public class SignedInGamer : Gamer
    {
        private static readonly ReadOnlyCollection<Gamer> noFriends = new List<Gamer>().AsReadOnly();

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex) : base(gamertag)
        {
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
            Presence = new GamerPresence();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges { get; private set; }

        public GamerPresence Presence { get; private set; }

        /// <summary>A local profile has no friends list.</summary>
        public ReadOnlyCollection<Gamer> GetFriends()
        {
            return noFriends;
        }
    }

    /// <summary>What a local profile may do: no online sessions (it has no online account); it may open the
    /// marketplace and the message composer, which sell and send nothing here.</summary>
    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return false; } }

        public bool AllowPurchaseContent { get { return true; } }

        public GamerPrivilegeSetting AllowCommunication { get { return GamerPrivilegeSetting.Everyone; } }
    }

    public enum GamerPrivilegeSetting
    {
        Blocked,
        Everyone
    }

    /// <summary>The status line a profile shows to others; kept here, shown nowhere.</summary>
    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    /// <summary>The game sets the mode by number (6, 29, 43, 46, 48, 50), so no names are needed.</summary>
    public enum GamerPresenceMode
    {
    }
}
