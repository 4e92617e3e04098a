/*
 * Camera modes: Orbit, ZoomIntro, AutoAdjust and NpcPan.
 */
namespace AvatarGalaxy
{
    public enum CameraState
    {
        Orbit,
        ZoomIntro,
        AutoAdjust,
        NpcPan
    }
}
