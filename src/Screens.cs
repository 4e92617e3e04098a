/*
 * Identifiers for message and info screens such as credits, controls, save errors and exit
 * confirmation.
 */
namespace AvatarGalaxy
{
    public enum Screens
    {
        GamerRequiredOkScreen,
        Credits,
        Controls,
        XBoxLiveRequired,
        DemoOnlinePlayRestricted,
        DemoNoRightsToBuy,
        SaveError,
        InitSaveSuccess,
        InitSaveError,
        ExitConfirm
    }
}
