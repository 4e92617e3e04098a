namespace AvatarGalaxyGameLibrary
{
    /// <summary>
    /// Packet ids written as the first byte of a packet; NetworkManager reads id 1 as an avatar
    /// description.
    /// </summary>
    public enum PacketType : byte
    {
        AvatarDescriptionResponse = 1
    }
}
