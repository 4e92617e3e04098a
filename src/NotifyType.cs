/*
 * Session notification kinds, such as join, create success or failure, leave and game over.
 */
namespace AvatarGalaxy
{
    public enum NotifyType
    {
        JOIN,
        CREATE_SUCCESS,
        CREATE_FAIL,
        LEAVE,
        SESSIONEND,
        FRAG,
        GAMEOVER
    }
}
