/*
 * A hammer item bound to the avatar's right-hand slot; each draw emits one small-aura particle at
 * that bone's world position and then draws the model through the base item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarGalaxy
{
    public class HammerItem : Item
    {
        public HammerItem()
        {
            model = AssetLibrary.hammer;
            Offset = new Vector3(-0.3f, 0.11f, -0.21f);
            DefaultRotation = new Vector3(1.54f, 0.27f, 0.0f);
            Scale = 0.11f;
            BoneBinding =  AvatarBone.HandYSlotRight;
        }

        public override void Draw(GameTime gameTime, Player player, Matrix view, Matrix projection)
        {
            Matrix world = player.bonesWorldSpace[(int)BoneBinding];
            // Transforming the origin by the bone's world matrix gives the bone's world-space
            // translation, which is where the particle is spawned.
            Vector3 position = Vector3.Transform(Vector3.Zero, world);
            
            // One particle is added per draw, so the emission rate follows the frame rate.
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.AuraSmall].AddParticle(position, Vector3.Zero);
            base.Draw(gameTime, player, view, projection);
        }
    }
}
