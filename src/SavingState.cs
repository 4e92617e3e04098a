/*
 * Steps of the storage flow, from not saving through device selection and container opening to
 * load-or-create.
 */
namespace AvatarGalaxy
{
    public enum SavingState
    {
        NotSaving,
        ReadyToSelectStorageDevice,
        SelectingStorageDevice,
        ReadyToOpenStorageContainer,
        OpeningStorageContainer,
        ReadyToLoadOrCreate
    }
}
