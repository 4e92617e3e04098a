/*
 * Holds the multiplayer player count, which starts at four.
 */
namespace AvatarGalaxy
{
    public class MultiPlayerSettings
    {
        public int gamerCount = 4;
    }
}
