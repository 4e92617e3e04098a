/*
 * Byte-backed request kinds: BlockWorldPlanet, BlockWorldSync and Avatar.
 */
namespace AvatarGalaxy
{
    public enum RequestType : byte
    {
        BlockWorldPlanet,
        BlockWorldSync,
        Avatar
    }
}
