/*
 * Places player-built blocks in the current planet's world and tracks them for saving and
 * networking. Build adds a SimpleBuild block, plays the hammer sound and emits a few fragment
 * particles. While the game's saving flag is set, it also records the block in save data. During
 * online play, when asked, it queues a pooled BlockBuildEvent marked unwritten, and Update later
 * drops the queued events whose IsNetworkWritten flag has turned true. CheckSafe is a separate
 * bounds test that Build does not call itself.
 */
using System;
using System.Collections.Generic;
using com.dreamwagon.axe;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class BlockManager
    {
        public List<BlockEvent> allSessionBlockEvents = new List<BlockEvent>();

        //A remote client role: write block changes to server
        public List<BlockBuildEvent> networkBlockBuildEventToRemove = new List<BlockBuildEvent>();
        public List<BlockBuildEvent> networkBlockBuildEventQueue = new List<BlockBuildEvent>(); //queue of changes to apply and write to network

        public static Random random = new Random();

        /// <summary>
        ///  Called during initializaiton of a session
        /// </summary>
        public void Reset()
        {
            allSessionBlockEvents.Clear();

            networkBlockBuildEventQueue.Clear();
        }

        /// <summary>
        /// Picks the save-data list by the current planet type, since each of the four PlanetType
        /// members has its own list. The block is stored as SimpleBuild at the unrounded float
        /// position.
        /// </summary>
        public void AddBlockToSaveData(Vector3 position)
        {
            PlanetType planet = GalaxyGame.getInstance().gameManager.currentPlanet.planetType;

            BlockSavable block = new BlockSavable();
            block.Position = position;
            block.BlockTypeSimple = (int)BlockType.SimpleBuild;

            if(planet == PlanetType.HomeWorld)
            {
                GalaxyGame.getInstance().levelSaveData.homeBlocks.Add(block);
            }
            else if(planet == PlanetType.Cronus)
            {
                GalaxyGame.getInstance().levelSaveData.cronusBlocks.Add(block);
            }
            else if(planet == PlanetType.Nusku)
            {
                GalaxyGame.getInstance().levelSaveData.nuskuBlocks.Add(block);
            }
            else if(planet == PlanetType.Antum)
            {
                GalaxyGame.getInstance().levelSaveData.antumBlocks.Add(block);
            }
        }

        public void Build(Vector3 position, bool writeToNetworkIfOnline)
        {
            if(GalaxyGame.getInstance().saving)
            {
                AddBlockToSaveData(position);
            }

            // The int casts below truncate toward zero, so 4.9 becomes 4, while the save data and
            // the network event keep the float values.
            World blockWorld = GalaxyGame.getInstance().gameManager.currentPlanet.world;
 
            // Add object to the world
            blockWorld.AddBlock((int)position.X, (int)position.Y, (int)position.Z, BlockType.SimpleBuild);
            AudioManager.Play(AvatarGalaxyAudio.Hammer, AvatarGalaxyAudio.Player);

            // Total Fragments
            int totalFragmentCount = random.Next(2, 8);
            // Random.Next(2, 8) excludes 8, so 2 to 7 fragments are emitted, each with an offset
            // picked uniformly from Constants.Offsets.
            int offsetCount = Constants.Offsets.Length;
 
            for (int i = 0; i < totalFragmentCount; i++)
            {
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.BuildFragments].AddParticle(position, Constants.Offsets[random.Next(offsetCount)]);                
            }


            // The event comes from a pool and is only queued here, with IsNetworkWritten false
            // marking it as still pending.
            if (writeToNetworkIfOnline && GalaxyGame.getInstance().onlinePlay == true)
            {
                // Build an event describing the new block
                BlockBuildEvent be = GalaxyGame.getInstance().BlockBuildPool.alloc();
                be.Position.X = position.X;
                be.Position.Y = position.Y;
                be.Position.Z = position.Z;
                be.BlockType = (int)BlockType.SimpleBuild;
                be.IsNetworkWritten = false;

                networkBlockBuildEventQueue.Add(be);
            }
        }

        public void Update(GameTime gametime, World blockWorld)
        {
            // check consistency. Anything here that was queued locally but was written to
            // network, we can remove
            networkBlockBuildEventToRemove.Clear();
            // This uses two passes because removing inside the scan would shift later indices and
            // skip entries, so matches are gathered first and removed afterwards.
            for (int i = 0; i < networkBlockBuildEventQueue.Count; i++)
            {
                if (networkBlockBuildEventQueue[i].IsNetworkWritten == true)
                {
                    networkBlockBuildEventToRemove.Add(networkBlockBuildEventQueue[i]);
                }
            }

            for (int i = 0; i < networkBlockBuildEventToRemove.Count; i++)
            {
                networkBlockBuildEventQueue.Remove(networkBlockBuildEventToRemove[i]);
            }
        }

        public bool CheckSafe(Vector3 position)
        {
            bool safe = false;
            // Bounds are inclusive. X and Z share one upper limit, Y has its own, and all three
            // share the lower limit.
            if (position.X >= Constants.WORLD_BUILD_MIN_XYZ && position.Y >= Constants.WORLD_BUILD_MIN_XYZ && position.Z >= Constants.WORLD_BUILD_MIN_XYZ &&
                position.X <= Constants.WORLD_BUILD_MAX_XZ && position.Y <= Constants.WORLD_BUILD_MAX_Y && position.Z <= Constants.WORLD_BUILD_MAX_XZ)
            {
                safe = true;
            }

            return safe;
        }
    }
}
