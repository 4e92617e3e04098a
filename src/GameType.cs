/*
 * Byte-backed game modes: Sandbox and CityDefense.
 */
namespace AvatarGalaxy
{
    public enum GameType : byte
    {
        Sandbox,
        CityDefense
    }
}
