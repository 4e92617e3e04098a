/*
 * Holds two static integer control settings, yControl and xzControl, both starting at 1.
 */
namespace AvatarGalaxy
{
    public class Settings
    {
        public static int yControl = 1;
        public static int xzControl = 1;
    }
}
