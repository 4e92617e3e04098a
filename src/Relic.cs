/*
 * A collectible placed in the world that is taken when the controlling player's collision box
 * touches its own box. Update moves collectBox to Position by adding fixed reference offsets to
 * each side, then checks for pickup, so Position must be set before the first Update. On pickup
 * the relic becomes inactive and RelicAcquired runs; subclasses override it to grant their reward
 * and call the base to play the relic sound. Draw here draws only the debug box, and only in debug
 * mode.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TechCraftEngine;
using TechCraftEngine.WorldEngine;

using com.obmefen.axe;

namespace AvatarGalaxy
{
     public class Relic
    {
		public BasicEffect basicEffect;
        protected String acquireMessage = "";
        
        public float Scale = 1.0f;
        public float Yaw = 0.0f;
        public Vector3 Position = new Vector3(0, 0, 0);

        public bool isActive = true;
		public bool isAvailable = true;
        
        public Bound3f collectBox = new Bound3f();
        /// <summary>
        /// Fixed offsets of the pickup box from Position; Update adds Position to them each frame
        /// instead of changing them.
        /// </summary>
        public Bound3f collectBoxRef = new Bound3f(-0.5f, 1.0f, 0.5f, 0.0f, -0.5f, 0.5f);

        public Relic()
        {
            basicEffect = new BasicEffect(GalaxyGame.getInstance().GraphicsDevice);
        }

        public virtual void Update(GameTime gameTime)
        {
            collectBox.l = collectBoxRef.l + Position.X;
            collectBox.r = collectBoxRef.r + Position.X;
            collectBox.n = collectBoxRef.n + Position.Z;
            collectBox.f = collectBoxRef.f + Position.Z;
            collectBox.t = collectBoxRef.t + Position.Y;
            collectBox.b = collectBoxRef.b + Position.Y;
            CheckIfAcquired();
        }

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            if (GalaxyGame.DEBUG_MODE)
                DrawDebug(view, projection);
        }

        public void CheckIfAcquired()
        {
            // Clearing isActive on pickup makes RelicAcquired run only once; isAvailable is a
            // second switch that can hold pickup off while the relic stays active.
            if (isActive && isAvailable)
            {
                if (GalaxyGame.getInstance().controllingPlayer.collisionBox.intersects(collectBox))
                {
                    isActive = false;
                    RelicAcquired();
                }
            }
        }
        
        public virtual void RelicAcquired()
        {
            GalaxyGame.getInstance().musicManager.PlayRelicAcquired();
        }

        public void DrawDebug(Matrix view, Matrix projection)
        {
            GraphicsDevice gfx = GalaxyGame.getInstance().GraphicsDevice;
            

            basicEffect.View = view;
            // The bound already holds world coordinates, so the world matrix is left as identity.
            basicEffect.World = Matrix.Identity;
            basicEffect.VertexColorEnabled = true;
            basicEffect.Projection = projection;

            if (GalaxyGame.DEBUG_MODE)
                GraphicsHelper.drawBound(gfx, collectBox, basicEffect, Color.White);
        }
    }
}
