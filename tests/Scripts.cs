// The scripts that Peer runs in a second copy of the game.
namespace AvatarGalaxy
{
    static class Scripts
    {
        static void Smoke()
        {
            Harness.Instance.ToMainMenu();
        }
    }
}
