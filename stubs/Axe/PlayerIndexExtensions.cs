// Replacement for the Axe library's PlayerIndex extensions: profile questions answered from the GamerServices stand-in.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace com.obmefen.axe
{
    public static class PlayerIndexExtensions
    {
        /// <summary>Gamertag of the profile signed in on the pad, or "" when there is none.</summary>
        public static string ValidGamerTag(this PlayerIndex playerIndex)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];
            return gamer == null ? "" : gamer.Gamertag;
        }

        /// <summary>Any signed-in profile may buy; the marketplace stand-in decides the rest.</summary>
        public static bool CanBuyGame(this PlayerIndex playerIndex)
        {
            return Gamer.SignedInGamers[playerIndex] != null;
        }

        /// <summary>Any signed-in profile may play online, since online play runs over loopback.</summary>
        public static bool IsConnectedGoldToLIVE(this PlayerIndex playerIndex)
        {
            return Gamer.SignedInGamers[playerIndex] != null;
        }
    }
}
