/*
 * Identifiers for sounds that can repeat: walking, jetpack and jetpack beep.
 */
namespace AvatarGalaxy
{
    public enum RepeatableSounds
    {
        WalkingSound,
        JetpackSound,
        JetpackBeep
    }
}
