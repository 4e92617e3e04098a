namespace AvatarGalaxy {
    using AvatarAnimationCore;
    using Microsoft.Xna.Framework.GamerServices;
    
    
    /// <summary>
    /// All three builders return 12 slots with the same layout: 0-3 are built-in presets and 4-11
    /// are custom clips. A slot index therefore means the same clip for player, NPC and enemy.
    /// </summary>
    public class AvatarUtil {
        
        public static IAvatarAnimation[] CreateAnimationData() {
            // Requires at least 8 entries in animationData. Slot n+4 takes entry n, so slot 11
            // uses entry 7.
            IAvatarAnimation[] animations = new IAvatarAnimation[12];
            // First 4 animations are builtin
            for (int i = 0; (i < 4); i = (i + 1)) {
                // The preset is the enum member whose numeric value is i, so slots 0-3 follow the
                // enum's first four values.
                animations[i] = new AvatarAnimation(((AvatarAnimationPreset)(i)));
            }
            // after that up to 8 animations are custom
            AvatarAnimationCore.CustomAvatarAnimationData anim1 = GalaxyGame.getInstance().animationData[0];
            animations[4] = new CustomAvatarAnimationPlayer(anim1.Name, anim1.Length, anim1.Keyframes, anim1.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim2 = GalaxyGame.getInstance().animationData[1];
            animations[5] = new CustomAvatarAnimationPlayer(anim2.Name, anim2.Length, anim2.Keyframes, anim2.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim3 = GalaxyGame.getInstance().animationData[2];
            animations[6] = new CustomAvatarAnimationPlayer(anim3.Name, anim3.Length, anim3.Keyframes, anim3.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim4 = GalaxyGame.getInstance().animationData[3];
            animations[7] = new CustomAvatarAnimationPlayer(anim4.Name, anim4.Length, anim4.Keyframes, anim4.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim5 = GalaxyGame.getInstance().animationData[4];
            animations[8] = new CustomAvatarAnimationPlayer(anim5.Name, anim5.Length, anim5.Keyframes, anim5.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim6 = GalaxyGame.getInstance().animationData[5];
            animations[9] = new CustomAvatarAnimationPlayer(anim6.Name, anim6.Length, anim6.Keyframes, anim6.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim7 = GalaxyGame.getInstance().animationData[6];
            animations[10] = new CustomAvatarAnimationPlayer(anim7.Name, anim7.Length, anim7.Keyframes, anim7.ExpressionKeyframes);
            AvatarAnimationCore.CustomAvatarAnimationData anim8 = GalaxyGame.getInstance().animationData[7];
            animations[11] = new CustomAvatarAnimationPlayer(anim8.Name, anim8.Length, anim8.Keyframes, anim8.ExpressionKeyframes);
            return animations;
        }
        
        public static IAvatarAnimation[] CreateNpcAnimationData() {
            // Only slots 0-4 are filled. Slots 5-11 stay null, so callers must not play them on an
            // NPC.
            IAvatarAnimation[] animations = new IAvatarAnimation[12];
            // First 4 animations are builtin
            for (int i = 0; (i < 4); i = (i + 1)) {
                animations[i] = new AvatarAnimation(((AvatarAnimationPreset)(i)));
            }
            AvatarAnimationCore.CustomAvatarAnimationData anim1 = GalaxyGame.getInstance().animationData[0];
            animations[4] = new CustomAvatarAnimationPlayer(anim1.Name, anim1.Length, anim1.Keyframes, anim1.ExpressionKeyframes);
            return animations;
        }
        
        public static IAvatarAnimation[] CreateEnemyAnimationData() {
            IAvatarAnimation[] animations = new IAvatarAnimation[12];
            // First 4 animations are builtin
            for (int i = 0; (i < 4); i = (i + 1)) {
                animations[i] = new AvatarAnimation(((AvatarAnimationPreset)(i)));
            }
            // Enemies fill slots 0-4 and 11, and slots 5-10 stay null.
            AvatarAnimationCore.CustomAvatarAnimationData anim1 = GalaxyGame.getInstance().animationData[0];
            animations[4] = new CustomAvatarAnimationPlayer(anim1.Name, anim1.Length, anim1.Keyframes, anim1.ExpressionKeyframes);
            // Entry 7 goes to slot 11, the same slot it has in the player array.
            AvatarAnimationCore.CustomAvatarAnimationData anim2 = GalaxyGame.getInstance().animationData[7];
            animations[11] = new CustomAvatarAnimationPlayer(anim2.Name, anim2.Length, anim2.Keyframes, anim2.ExpressionKeyframes);
            return animations;
        }
    }
}
