using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarGalaxy
{
    [Collection("Game")]
    public class StartTests
    {
        Harness h = Harness.Instance;

        [Fact]
        public void StartShowsLogoThenTitleOverTheHomePlanet()
        {
            h.Until(() => h.Game.gameManager.gameState != GameState.DWLogo, 60);
            Assert.True(h.Do(() => h.Game.gameManager.currentPlanet == AssetLibrary.homePlanet));
            Assert.Contains(h.Do(() => h.Game.mainMenuScreen), h.Do(() => h.Game.screenManager.GetScreens()));
        }

        [Fact]
        public void StartWithTheSignedInProfileOpensTheMainMenu()
        {
            h.ToMainMenu();
            string tag = h.Do(() => SignedInGamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One].Gamertag);
            Assert.Same(h.Do(() => h.Game.players[tag]), h.Do(() => h.Game.controllingPlayer));
            Assert.Equal(GameState.MainMenu, h.State());
        }
    }
}
