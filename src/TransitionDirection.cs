/*
 * Transition directions with signed values, Up -1 and Down 1.
 */
namespace AvatarGalaxy
{
    public enum TransitionDirection
    {
        Up = -1,
        Down = 1
    }
}
