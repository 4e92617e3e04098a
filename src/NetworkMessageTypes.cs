namespace AvatarGalaxy
{
    /// <summary>
    /// One-byte messages queued in NetworkManager.messages; NetworkManager.checkMessages sends
    /// Fragged as packet id 70.
    /// </summary>
    public enum NetworkMessageTypes : byte
    {
        Fragged = 70
    }
}
