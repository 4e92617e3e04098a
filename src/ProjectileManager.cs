/*
 * Keeps the live projectiles. Each frame it updates them, marks any that leave a ±200 cube as
 * completed, runs their collision checks, and removes completed ones. Removed projectiles are
 * reset and, unless flagged IgnorePool, handed back to the game's pool for their Id. Locally added
 * projectiles are also queued for the network during online play. Clear empties the set by the
 * same reset-and-return path.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TechCraftEngine.WorldEngine;

namespace AvatarGalaxy
{
    public class ProjectileManager
    {
        private List<Projectile> projectileList = new List<Projectile>();
        private List<Projectile> projectileToRemoveList = new List<Projectile>();
        /// <summary>
        /// Filled only by the single-argument Add during online play.
        /// </summary>
        private List<Projectile> netProjectileQueue = new List<Projectile>();


        public void Add(Projectile p)
        {
            // Every projectile is stored for updating first. The network queue is added to only
            // when the game is in online play.
            Add(p, false);
            if (GalaxyGame.getInstance().onlinePlay)
            {
                netProjectileQueue.Add(p);
            }
        }

        public void Add(Projectile p, bool fromNetwork)
        {
            projectileList.Add(p);
        }

        public void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {
            // Completed projectiles are collected first and removed after the loop, so the indexed
            // loop never changes the list it is walking.
            projectileToRemoveList.Clear();
            for (int i = 0; i < projectileList.Count; i++)
            {
                projectileList[i].Update(gameTime, view, projection, blockWorld);
                // Bounds are checked before collision, so a projectile that has left the area is
                // already marked completed when CollisionCheck runs.
                checkOutOfScope(projectileList[i]);
                projectileList[i].CollisionCheck(gameTime);
                if(projectileList[i].IsCompleted)
                {
                    projectileToRemoveList.Add(projectileList[i]);
                }
            }
            for (int i = 0; i < projectileToRemoveList.Count; i++)
            {
                projectileToRemoveList[i].Reset();
                // Projectiles flagged IgnorePool are reset and dropped without being returned to a
                // pool.
                if (!projectileToRemoveList[i].IgnorePool)
                {
                    // The pool is chosen by the projectile's Id. Reset has already been called, so
                    // the object goes back in its reset state.
                    GalaxyGame.getInstance().ProjectilePool[projectileToRemoveList[i].Id].free(projectileToRemoveList[i]);
                }
                projectileList.Remove(projectileToRemoveList[i]);
            }
        }

        /// <summary>
        /// Copies every live projectile into the removal list and then removes each one as Update
        /// does, so pools get back everything they handed out.
        /// </summary>
        public void Clear()
        {
            projectileToRemoveList.Clear();
            for (int i = 0; i < projectileList.Count; i++)
            {
                projectileToRemoveList.Add(projectileList[i]);
            }
            for (int i = 0; i < projectileToRemoveList.Count; i++)
            {
                projectileToRemoveList[i].Reset();
                if (!projectileToRemoveList[i].IgnorePool)
                {
                    GalaxyGame.getInstance().ProjectilePool[projectileToRemoveList[i].Id].free(projectileToRemoveList[i]);
                }
                projectileList.Remove(projectileToRemoveList[i]);
            }
        }


        public void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            foreach (Projectile p in projectileList)
            {
                p.Draw(gameTime, view, projection);
            }
        }


        /// <summary>
        /// Static helper. A projectile is completed once any coordinate goes past ±200. For
        /// example, X = 201 completes it, and X = 200 does not. Projectiles already completed are
        /// left alone.
        /// </summary>
        public static void checkOutOfScope(Projectile p)
        {
            if (!p.IsCompleted)
            {
                if ((p.Position.Y < -200f) || (p.Position.Y > 200f) ||
                    (p.Position.Z < -200f) || (p.Position.X < -200f) ||
                    (p.Position.Z > 200f) || (p.Position.X > 200f))
                {
                    p.IsCompleted = true;
                }
            }
        }

    }
}
