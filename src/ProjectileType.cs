/*
 * Projectile kinds; Eyeball casts EyeFire to byte to pick its projectile pool.
 */
namespace AvatarGalaxy
{
    public enum ProjectileType : byte
    {
        FallingStarProjectile,
        EyeFire,
        DesertSkull
    }
}
