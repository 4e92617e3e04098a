// Stand-in for XNA's Guide: no guide overlay is ever shown, and the game runs as the trial; the
// marketplace stand-in never makes it the full version.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static bool trialMode = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsTrialMode
        {
            get { return trialMode; }
        }

        /// <summary>The trial state IsTrialMode reports (true by default); only tests set it.</summary>
        public static bool SimulateTrialMode
        {
            get { return trialMode; }
            set { trialMode = value; }
        }

        /// <summary>Billing stand-in: the purchase is never paid, so the trial state is left as it is.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
