namespace AvatarGalaxy
{
    /// <summary>
    /// Holds the Becky avatar appearance as raw bytes. The table is a blank placeholder of the
    /// length JimmyDescription has.
    /// </summary>
    public class BeckyDescription
    {
        public static byte[] getDescription()
        {
            return new byte[Constants.AVATAR_DESCRIPTION_LENGTH];
        }
    }
}
