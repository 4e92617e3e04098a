// Stand-in for XNA's SignedInGamer: exactly one profile is signed in, on PlayerIndex.One, named by
// the GAMERTAG environment variable or else the OS user name; SignedIn is raised by GamerServicesComponent.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public static event EventHandler<SignedInEventArgs> SignedIn;

        // Never raised: the one profile stays signed in while the game runs.
#pragma warning disable CS0067
        public static event EventHandler<SignedOutEventArgs> SignedOut;
#pragma warning restore CS0067

        internal static void RaiseSignedIn(SignedInGamer gamer)
        {
            EventHandler<SignedInEventArgs> handler = SignedIn;
            if (handler != null)
            {
                handler(null, new SignedInEventArgs(gamer));
            }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>The signed-in gamers; indexed by PlayerIndex, giving null for a pad nobody is signed in on.</summary>
    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        private static SignedInGamerCollection instance;

        private SignedInGamerCollection(IList<SignedInGamer> gamers)
            : base(gamers)
        {
        }

        internal static SignedInGamerCollection Instance
        {
            get
            {
                if (instance == null)
                {
                    string gamertag = Environment.GetEnvironmentVariable("GAMERTAG");
                    if (string.IsNullOrEmpty(gamertag))
                    {
                        gamertag = Environment.UserName;
                    }
                    instance = new SignedInGamerCollection(new List<SignedInGamer> { new SignedInGamer(gamertag, PlayerIndex.One) });
                }
                return instance;
            }
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                    {
                        return gamer;
                    }
                }
                return null;
            }
        }
    }
}
