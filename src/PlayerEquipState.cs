/*
 * Byte-backed kinds of item the player holds: none, build, ice orb or fire orb.
 */
namespace AvatarGalaxy
{
    public enum PlayerEquipState : byte
    {
        None,
        Build,
        IceOrb,
        FireOrb
    }
}
