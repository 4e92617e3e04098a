// Replacement for TechCraftEngine's block types. The game tests for an empty cell both as Air
// and as None, so the two are one value.
namespace TechCraftEngine.WorldEngine
{
    public enum BlockType : byte
    {
        Air = 0,
        None = Air,
        SimpleBuild = 1
    }
}
