/*
 * Pause menu pages: the base menu or the relics page.
 */
namespace AvatarGalaxy
{
    public enum PauseMenuState
    {
        BaseMenu,
        Relics
    }
}
