/*
 * Builds arrays of twelve avatar animations indexed by slot, so callers can pick an animation by a
 * fixed slot number. Slots 0 to 3 always hold built-in preset animations, and slot i + 4 holds a
 * player wrapping entry i of GalaxyGame's shared animationData list. The player version fills all
 * twelve slots from entries 0 to 7, the NPC version fills only slot 4, and the enemy version fills
 * slots 4 and 11, leaving the rest null. Every method reads the game singleton, so animationData
 * needs at least eight loaded entries before the player version runs.
 */
namespace AvatarGalaxy {
    using AvatarAnimationCore;
    using Microsoft.Xna.Framework.GamerServices;
    
    
    public class AvatarUtil {
        
        public static IAvatarAnimation[] CreateAnimationData() {
            // Twelve slots are four built-in plus eight custom; for example, the throw data at
            // animationData[7] lands in slot 7 + 4 = 11.
            IAvatarAnimation[] animations = new IAvatarAnimation[12];
            // First 4 animations are builtin
            for (int i = 0; (i < 4); i = (i + 1)) {
                // Each loop index is cast straight to AvatarAnimationPreset, so the slot number
                // equals the preset's underlying value.
                animations[i] = new AvatarAnimation(((AvatarAnimationPreset)(i)));
            }
            // after that up to 8 animations are custom
            AvatarAnimationCore.CustomAvatarAnimationData walkData = GalaxyGame.getInstance().animationData[0];
            // Each custom player is built from one record's name, length, body keyframes and
            // expression keyframes.
            animations[4] = new CustomAvatarAnimationPlayer(walkData.Name, walkData.Length, walkData.Keyframes, walkData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData runData = GalaxyGame.getInstance().animationData[1];
            animations[5] = new CustomAvatarAnimationPlayer(runData.Name, runData.Length, runData.Keyframes, runData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData jumpData = GalaxyGame.getInstance().animationData[2];
            animations[6] = new CustomAvatarAnimationPlayer(jumpData.Name, jumpData.Length, jumpData.Keyframes, jumpData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData punchData = GalaxyGame.getInstance().animationData[3];
            animations[7] = new CustomAvatarAnimationPlayer(punchData.Name, punchData.Length, punchData.Keyframes, punchData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData faintData = GalaxyGame.getInstance().animationData[4];
            animations[8] = new CustomAvatarAnimationPlayer(faintData.Name, faintData.Length, faintData.Keyframes, faintData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData flyData = GalaxyGame.getInstance().animationData[5];
            animations[9] = new CustomAvatarAnimationPlayer(flyData.Name, flyData.Length, flyData.Keyframes, flyData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData swingHammerData = GalaxyGame.getInstance().animationData[6];
            animations[10] = new CustomAvatarAnimationPlayer(swingHammerData.Name, swingHammerData.Length, swingHammerData.Keyframes, swingHammerData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData throwData = GalaxyGame.getInstance().animationData[7];
            animations[11] = new CustomAvatarAnimationPlayer(throwData.Name, throwData.Length, throwData.Keyframes, throwData.ExpressionKeyframes);
            return animations;
        }
        
        /// <summary>
        /// Only the built-in slots and the walk slot are filled; slots 5 to 11 stay null, so a
        /// caller asking this array for any of them gets null back.
        /// </summary>
        public static IAvatarAnimation[] CreateNpcAnimationData() {
            IAvatarAnimation[] animations = new IAvatarAnimation[12];
            // First 4 animations are builtin
            for (int i = 0; (i < 4); i = (i + 1)) {
                animations[i] = new AvatarAnimation(((AvatarAnimationPreset)(i)));
            }
            AvatarAnimationCore.CustomAvatarAnimationData walkData = GalaxyGame.getInstance().animationData[0];
            animations[4] = new CustomAvatarAnimationPlayer(walkData.Name, walkData.Length, walkData.Keyframes, walkData.ExpressionKeyframes);
            return animations;
        }
        
        /// <summary>
        /// The enemy array has walk in slot 4 and throw in slot 11, the same slots the player array
        /// uses, so one slot number works for both.
        /// </summary>
        public static IAvatarAnimation[] CreateEnemyAnimationData() {
            IAvatarAnimation[] animations = new IAvatarAnimation[12];
            // First 4 animations are builtin
            for (int i = 0; (i < 4); i = (i + 1)) {
                animations[i] = new AvatarAnimation(((AvatarAnimationPreset)(i)));
            }
            AvatarAnimationCore.CustomAvatarAnimationData walkData = GalaxyGame.getInstance().animationData[0];
            animations[4] = new CustomAvatarAnimationPlayer(walkData.Name, walkData.Length, walkData.Keyframes, walkData.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData throwData = GalaxyGame.getInstance().animationData[7];
            animations[11] = new CustomAvatarAnimationPlayer(throwData.Name, throwData.Length, throwData.Keyframes, throwData.ExpressionKeyframes);
            return animations;
        }
    }
}
