namespace AvatarGalaxy
{
    public class BlockEvent
    {

        public Microsoft.Xna.Framework.Vector3 Position;

        public int BlockType;

        /// <summary>
        /// Starts false for every new event; NetworkManager sets it once the event is written to a
        /// packet, and BlockManager.Update then drops the event from its network queue.
        /// </summary>
        public bool IsNetworkWritten = false;

    }

    /// <summary>
    /// BlockBuildEvents are used to sent a command to build a block with at a specified position with a
    /// given type.
    /// </summary>
    public class BlockBuildEvent : BlockEvent
    {


        public BlockBuildEvent()
        {
            // Explicitly zeroes the position, so an event created before its target is known
            // points at the origin.
            Position = new Microsoft.Xna.Framework.Vector3();
        }


        public static BlockBuildEvent CreateEvent()
        {
            return new BlockBuildEvent();
        }

    }
}
