/*
 * Kinds of storage operation: initial load-or-create, saving progress, saving level data, or
 * saving all.
 */
namespace AvatarGalaxy
{
    public enum StorageOperation
    {
        InitialLoadOrCreate,
        SaveProgress,
        SaveLevelData,
        SaveAll
    }
}
