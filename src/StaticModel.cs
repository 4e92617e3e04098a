/*
 * Stores a model with a uniform scale and a world position, and draws it with lighting from the
 * view and projection matrices the caller passes in each frame; Update does nothing unless
 * overridden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace AvatarGalaxy
{
    public class StaticModel 
    {
       

        public Vector3 Position;
        public float Scale;

        public Model Model;

        

        public StaticModel(Model model, float scale, Vector3 position)
        {
            Scale=scale;
            Model=model;
            Position=position;
            
        }


        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Scale first, then a half-turn about Y, then the move, so the model is resized and
            // turned around its own origin before it is placed at Position.
            Matrix xform = Matrix.CreateScale(Scale) *
                         Matrix.CreateRotationY(MathHelper.Pi) *
                Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);

            foreach (ModelMesh mesh in Model.Meshes)
            {
                // Each mesh effect is cast to BasicEffect, so the model's meshes must use
                // BasicEffect.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();

                    effect.World = xform;
                    effect.View = view;
                    effect.Projection = projection;

                    
                }



                mesh.Draw();
            }
        }


      

    }
}
