/*
 * Session property keys, with MapTypes as the only member.
 */
namespace AvatarGalaxy
{
    public enum SessionProperties
    {
        MapTypes
    }
}
