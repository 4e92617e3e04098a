/*
 * Screen lifecycle states: transitioning on, active, transitioning off, hidden.
 */
namespace AvatarGalaxy
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
