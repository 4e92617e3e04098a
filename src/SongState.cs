/*
 * Music playback phases: fading out, fading in, or playing.
 */
namespace AvatarGalaxy
{
    public enum SongState
    {
        FadeOut,
        FadeIn,
        Playing
    }
}
