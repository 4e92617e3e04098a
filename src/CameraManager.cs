/*
 * Keeps a set of camera objects and a reference to whichever one is live, switching it as the game
 * moves between an orbiting view, a timed zoom toward the player, an auto-adjusting follow view, a
 * pan toward an NPC and a galaxy menu view. Init must run before any other call, since it creates
 * every camera and picks the orbit one. Each switch first copies the outgoing camera into the new
 * one with set and then gives the new one an end point, so the view hands over from where it was.
 * Update drives only the live camera.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    public class CameraManager
    {
        private BaseCamera currentCamera;


        public CameraState cameraState = CameraState.Orbit;

        public TransitionCamera transCamera = null;
        public OrbitCamera orbitCamera = null;
        public AutoAdjustingCamera autoCamera = null;
        public NpcPanCamera npcPanCamera = null;
        public GalaxyMenuCamera menuCamera = null;

        public CameraManager()
        {
        }

        public BaseCamera getCurrentCamera()
        {
            return currentCamera;
        }
        public void Init()
        {
            orbitCamera = new OrbitCamera();
            autoCamera = new AutoAdjustingCamera();
            transCamera = new TransitionCamera();
            npcPanCamera = new NpcPanCamera();
            menuCamera = new GalaxyMenuCamera();

            // first load up the orbital camera
            currentCamera = orbitCamera;
        }

        public void ResetToStart()
        {
            cameraState = CameraState.Orbit;
            currentCamera = orbitCamera;
        }

        public void Update(GameTime gameTime)
        {
            currentCamera.Update(gameTime);

            // Only the X tween of the zoom is checked; once it finishes, the auto camera is copied
            // from where the zoom stopped and takes over.
            if (cameraState == CameraState.ZoomIntro && transCamera.transitionTweenX.IsComplete())
            {
                autoCamera.set(transCamera);
                currentCamera = autoCamera;

                cameraState = CameraState.AutoAdjust;
            }
        }

        public void TransitionZoomFromOrbit(Vector3 playerHeadPosition)
        {
            transCamera.set(orbitCamera);
            Vector3 endPosition = autoCamera.ThirdPersonOffset + playerHeadPosition;
            transCamera.setCameraEnd(endPosition, 1.1f);

            cameraState = CameraState.ZoomIntro;
            this.currentCamera = transCamera;
        }

        /// <summary>
        /// The pan and menu methods never change cameraState; they only swap the live camera.
        /// </summary>
        public void CameraNpcPanStart(Npc npc)
        {
            this.npcPanCamera.set(currentCamera);
            this.npcPanCamera.setCameraEnd(currentCamera.Position + NpcPanCamera.PAN_OFFSET, 25f, npc.HeadPosition);
            this.currentCamera = npcPanCamera;
        }

        public void CameraNpcPanEnd()
        {
            this.currentCamera = autoCamera;
        }

        public void CameraGalaxyMenuStart(Npc npc)
        {
            this.menuCamera.set(currentCamera);
            this.menuCamera.setCameraEnd();
            this.currentCamera = menuCamera;
        }

        public void CameraGalaxyMenuEnd()
        {
            this.menuCamera.transitionTweenX.Reset();
            this.menuCamera.transitionTweenY.Reset();
            this.menuCamera.transitionTweenZ.Reset();
            this.currentCamera = autoCamera;
        }
    }
}
