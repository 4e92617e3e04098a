/*
 * Enemy modes: Eyeball patrols in Sentry and fires during Attack.
 */
namespace AvatarGalaxy
{
    public enum EnemyState
    {
        Sentry,
        Attack
    }
}
