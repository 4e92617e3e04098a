/*
 * Finds the cell the camera points at by stepping a ray through the planet's world, and records
 * the block it hits (blockSelected) and the empty cell just before it (blockPrevious).
 * UpdatePicker also sets blockInBounds, blockCollidesWithPlayer, drawColor and
 * blockInBuildableArea from those cells. Draw reads that state to outline both cells, so it only
 * shows what the latest UpdatePicker call computed. nextBlock and prevBlock cycle selectedBlock
 * through the range MIN_SELECTED to MAX_SELECTED and wrap at both ends.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.dreamwagon.axe;
using TechCraftEngine.WorldEngine;
using System;

namespace AvatarGalaxy
{
    public class Builder
    {
        /// <summary>
        /// This class handles drawing blocks in 3D,
        /// indicating to the user where the next block
        /// will be built.
        /// </summary>
        public static int MIN_SELECTED = 1;
        
        /// <summary>
        /// Together with MIN_SELECTED, this bounds selectedBlock. For example, nextBlock on 32
        /// gives 1, and prevBlock on 1 gives 32.
        /// </summary>
        public static int MAX_SELECTED = 32;

        /// <summary>
        /// Added to the camera position, so the ray starts one unit higher than the camera.
        /// </summary>
        public static Vector3 builderOffset = new Vector3(0, 1, 0);
       
        public BasicEffect basicEffect;

        public float pitch = -(float)Math.PI / 5;

        public Vector3 Direction = new Vector3();

        /// <summary>
        /// Used only by getNonAirBlock. getNonAirBlock2 steps its own point instead.
        /// </summary>
        private PlotVector3 plotter = new PlotVector3(0, 0, 0, 1, 1, 1);
        private bool blockFound = false;
        public Vector3 blockSelected = new Vector3();
        public Vector3 blockPrevious = new Vector3();

        private Bound3f bounds = new Bound3f();
        public Color drawColor = Color.White;

        public bool blockInBuildableArea = false;
        public bool blockInBounds = false;
        public bool blockCollidesWithPlayer = false;

        /// <summary>
        /// The starting value 4 lies inside the 1 to 32 range that nextBlock and prevBlock keep.
        /// </summary>
        public int selectedBlock = 4;

        public float BLOCK_HUD_MAX = 120;
        public float blockHUDOffset = 0;

        private Vector3 OriginalTarget = new Vector3(0, 0, -1);

        /// <summary>
        /// Scratch vector that both ray methods fill with the current cell when it sits at Y == -1.
        /// </summary>
        private Vector3 v2 = new Vector3();

        public Builder(GraphicsDevice gr)
        {
            basicEffect = new BasicEffect(gr);
        }

        public void Draw(GameTime gameTime, GraphicsDevice gr, Matrix view, Matrix projection)
        {
            basicEffect.View = view;
            basicEffect.World = Matrix.Identity;
            basicEffect.VertexColorEnabled = true;
            basicEffect.Projection = projection;

            if (blockInBuildableArea)
            {
                // Each box covers the unit cell from the integer corner to corner + 1. The hit
                // cell's box is grown by 0.05 and the empty cell's box is given -0.05, so the two
                // outlines differ in size even when they overlap.
                bounds.Set(blockSelected.X, blockSelected.Y, blockSelected.X + 1, blockSelected.Y + 1, blockSelected.Z, blockSelected.Z + 1);
                bounds.expand(0.05f, 0.05f, 0.05f);
                GraphicsHelper.drawBound(gr, bounds, basicEffect, drawColor);

                bounds.Set(blockPrevious.X, blockPrevious.Y, blockPrevious.X + 1, blockPrevious.Y + 1, blockPrevious.Z, blockPrevious.Z + 1);
                bounds.expand(-0.05f, -0.05f, -0.05f);
                GraphicsHelper.drawBound(gr, bounds, basicEffect, drawColor);
            }

            // In debug mode, every buildable area of the current planet is also outlined in white.
            if (GalaxyGame.DEBUG_MODE)
            {
                List<Bound3f> temp = GalaxyGame.getInstance().gameManager.currentPlanet.buildingBounds;
                for (int i = 0; i < temp.Count; i++)
                {
                    GraphicsHelper.drawBound(gr, temp[i], basicEffect, Color.White);
                }
            }

        }

        public void UpdatePicker()
        {
            BaseCamera camera = GalaxyGame.getInstance().gameManager.cameraManager.getCurrentCamera();
            Player p = GalaxyGame.getInstance().controllingPlayer;
            Planet planet = GalaxyGame.getInstance().gameManager.currentPlanet;
            blockInBuildableArea = false;
            Direction = camera.Direction;
            Direction.Normalize();
            // The ray is cast along -Direction from just above the camera position, and reaches
            // 128 units.
            blockFound = getNonAirBlock2(planet.world, camera.Position + builderOffset, -Direction, 128, ref blockPrevious, ref blockSelected);

            // The cell is tested after truncation to int, so it must satisfy 0 ≤ X < 127, 0 ≤ Y <
            // 56 and 0 ≤ Z < 127. For example, X = 126.9 gives 126, which is inside, while X =
            // 127.0 is outside. When the test fails, drawColor and blockCollidesWithPlayer keep
            // the values from the previous call.
            if ((int)blockPrevious.X >= 0 && (int)blockPrevious.Y >= 0 && (int)blockPrevious.Z >= 0 &&
                (int)blockPrevious.X < 127 && (int)blockPrevious.Y < 56 && (int)blockPrevious.Z < 127)
            {
                blockInBounds = true;

                // prevent blocks on top of or in the middle of the player
                if (((int)blockPrevious.X == (int)p.Position.X && (int)blockPrevious.Y == (int)p.Position.Y && (int)blockPrevious.Z == (int)p.Position.Z) || 
                    ((int)blockPrevious.X == (int)p.HeadPosition.X && (int)blockPrevious.Y == (int)p.HeadPosition.Y && (int)blockPrevious.Z == (int)p.HeadPosition.Z))
                {
                    drawColor = Color.Red;
                    blockCollidesWithPlayer = true;
                }
                else
                {
                    drawColor = Color.White;
                    blockCollidesWithPlayer = false;
                }
            }
            else
            {
                blockInBounds = false;
            }

            // A block is buildable only if the ray hit something, the empty cell is in bounds, and
            // at least one building bound contains that empty cell. blockCollidesWithPlayer does
            // not enter this test.
            if (blockInBounds && blockFound)
            {
                List<Bound3f> temp = GalaxyGame.getInstance().gameManager.currentPlanet.buildingBounds;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (temp[i].contains(blockPrevious.X, blockPrevious.Y, blockPrevious.Z))
                    {
                        blockInBuildableArea = true;
                        break;
                    }
                }
            }
        }

        public void nextBlock()
        {
            selectedBlock++;
            if (selectedBlock > MAX_SELECTED)
            {
                selectedBlock = MIN_SELECTED;
            }
        }

        public void prevBlock()
        {
            selectedBlock--;
            if (selectedBlock < MIN_SELECTED)
            {
                selectedBlock = MAX_SELECTED;
            }
        }

        /// <summary>
        /// Walks cells with the plotter and stops at the first non-air block. An empty cell at Y ==
        /// -1 also counts as a hit, because v2 is a copy of that same empty cell. Only cells with Y
        /// other than -1 update air.
        /// </summary>
        public bool getNonAirBlock(World world, Vector3 pos, Vector3 dir, int limit, ref Vector3 air, ref Vector3 nonAir)
        {
            bool result = false;
            plotter.plot(pos, dir, limit);
            while (plotter.next())
            {
                Vector3 v = plotter.get();
                BlockType type = world.BlockAtPoint(v);
                if (type != BlockType.None)
                {
                    PlotVector3.Set(ref nonAir, v);
                    result = true;
                    plotter.end();
                }
                else
                {                  
                    if (v.Y == -1)
                    {
                        PlotVector3.Set(ref v2, v);
                        if (world.BlockAtPoint(v2) == BlockType.None)
                        {
                            PlotVector3.Set(ref nonAir, v);
                            result = true;
                            plotter.end();
                        }
                    }
                    else
                    {
                        PlotVector3.Set(ref air, v);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fields reused by getNonAirBlock2 on every call. plotterPoint is reset from pos at the
        /// start of each call.
        /// </summary>
        Vector3 plotterPoint = new Vector3();
        Vector3 v = new Vector3();

        /// <summary>
        /// Retrieves the block selection through ray casting.
        /// </summary>
        public bool getNonAirBlock2(World world, Vector3 pos, Vector3 dir, int limit, ref Vector3 air, ref Vector3 nonAir)
        {
            plotterPoint.X = pos.X;
            plotterPoint.Y = pos.Y;
            plotterPoint.Z = pos.Z;
            bool isStillValid = true;
            bool result = false;
            // Each step adds dir scaled by incrementAmt, and amountAccumulated counts the distance,
            // so the ray reaches limit units in steps of 0.01.
            float incrementAmt = 0.01f;
            float amountAccumulated = 0;
            while (isStillValid)
            {
                amountAccumulated += incrementAmt;
                // When the limit is passed, the loop still checks this last step before it exits.
                if (amountAccumulated > limit)
                {
                    isStillValid = false;
                }
                plotterPoint = plotterPoint + dir * incrementAmt;
                // The (int) cast truncates toward zero, so Y = -0.5 maps to cell 0. v.Y only
                // becomes -1 once plotterPoint.Y has reached -1 or lower, for example at Y = -1.2.
                v.X = (int)plotterPoint.X;
                v.Y = (int)plotterPoint.Y;
                v.Z = (int)plotterPoint.Z;
                BlockType type = world.BlockAtPoint(v);
                if (type != BlockType.None)
                {
                    PlotVector3.Set(ref nonAir, v);
                    result = true;
                    isStillValid = false;
                }
                else
                {
                    // Same rule as in getNonAirBlock: reaching Y == -1 through empty space reports
                    // a hit at that cell.
                    if (v.Y == -1)
                    {
                        PlotVector3.Set(ref v2, v);
                        if (world.BlockAtPoint(v2) == BlockType.None)
                        {
                            PlotVector3.Set(ref nonAir, v);
                            result = true;
                            isStillValid = false;
                        }
                    }
                    else
                    {
                        // Because the steps are 0.01 long, many steps land in the same cell. air
                        // therefore ends as the last empty cell before the hit, or as the last
                        // cell checked when nothing is hit and the method returns false.
                        PlotVector3.Set(ref air, v);
                    }
                }
            }
            return result;
        }
    }
}
