/*
 * Runs the single GalaxyGame instance and disposes it when Run returns.
 */
namespace AvatarGalaxy
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (GalaxyGame game = GalaxyGame.getInstance())
            {
                game.Run();
            }
        }
    }
}
