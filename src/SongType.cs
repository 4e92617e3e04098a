/*
 * Music tracks by context: intro, each planet, game over, relic acquired, or None.
 */
namespace AvatarGalaxy
{
    public enum SongType
    {
        Intro,
        Home,
        Cronus,
        Nusku,
        Antum,
        GameOver,
        RelicAquired,
        None
    }
}
