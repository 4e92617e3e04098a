namespace AvatarGalaxy
{
    /// <summary>
    /// Holds the Riley avatar appearance as raw bytes. The table is a blank placeholder of the
    /// length JimmyDescription has.
    /// </summary>
    public class RileyDescription
    {
        public static byte[] getDescription()
        {
            return new byte[Constants.AVATAR_DESCRIPTION_LENGTH];
        }
    }
}
