namespace AvatarGalaxy
{
    /// <summary>
    /// Holds the DesertShark avatar appearance as raw bytes. The table is a blank placeholder of the
    /// length JimmyDescription has.
    /// </summary>
    public class DesertSharkDescription
    {
        public static byte[] getDescription()
        {
            return new byte[Constants.AVATAR_DESCRIPTION_LENGTH];
        }
    }
}
