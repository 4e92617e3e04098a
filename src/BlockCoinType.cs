/*
 * Coin kinds with explicit integer values: Silver 10, Gold 25, Platnum 75.
 */
namespace AvatarGalaxy
{
    public enum BlockCoinType
    {
        Silver = 10,
        Gold = 25,
        Platnum = 75
    }
}
