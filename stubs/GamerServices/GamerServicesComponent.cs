// Stand-in for XNA's GamerServicesComponent: its first Update raises SignedInGamer.SignedIn for the
// signed-in profile; as in XNA, avatars can only be drawn once it has been made.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        private bool signedIn;

        /// <summary>The game of the last component made; AvatarRenderer draws with its graphics device.</summary>
        internal static Game CurrentGame { get; private set; }

        public GamerServicesComponent(Game game)
            : base(game)
        {
            CurrentGame = game;
        }

        public override void Update(GameTime gameTime)
        {
            if (!signedIn)
            {
                signedIn = true;
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    SignedInGamer.RaiseSignedIn(gamer);
                }
            }
            base.Update(gameTime);
        }
    }
}
