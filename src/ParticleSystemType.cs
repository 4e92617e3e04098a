/*
 * Particle system kinds. BlockManager, Eyeball, Heart and IceOrb cast members to int to index
 * ParticleSystemManager.particleSystems.
 */
namespace AvatarGalaxy
{
    public enum ParticleSystemType
    {
        TorchFire,
        FallingStar,
        Aura,
        AuraSmall,
        AuraLarge,
        IceAura,
        FireAura,
        Snow,
        TreadSmoke,
        TreadSnow,
        WingDust,
        BuildFragments,
        EnemyEther,
        SkullSmoke
    }
}
