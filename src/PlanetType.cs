/*
 * Byte-backed planet identifiers; BlockManager picks a save-data block list for each.
 */
namespace AvatarGalaxy
{
    public enum PlanetType : byte
    {
        HomeWorld,
        Cronus,
        Nusku,
        Antum
    }
}
