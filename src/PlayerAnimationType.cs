/*
 * Byte-backed player animations: four idles, movement, jump, punch, faint, fly, hammer swing,
 * throw.
 */
namespace AvatarGalaxy
{
    public enum PlayerAnimationType : byte
    {
        Idle1,
        Idle2,
        Idle3,
        Idle4,
        Walk,
        Run,
        Jump,
        Punch,
        Faint,
        Fly,
        SwingHammer,
        Throw
    }
}
