/*
 * Top-level game phases: DWLogo, PressStart, MainMenu, GamePlay and Paused.
 */
namespace AvatarGalaxy
{
    public enum GameState
    {
        DWLogo,
        PressStart,
        MainMenu,
        GamePlay,
        Paused
    }
}
