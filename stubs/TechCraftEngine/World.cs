// Replacement for TechCraftEngine's block world: blocks in a dense 128 x 64 x 128 grid (one unit
// per block, cell (x, y, z) spanning x..x+1, y..y+1, z..z+1), drawn as cubes with BasicEffect
// through the game's Camera. Only the faces that touch an empty cell are put in the vertex
// buffers, one per 16 x 16 column of the world; a column's buffer is rebuilt after its blocks
// change.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TechCraftEngine.WorldEngine
{
    public class World
    {
        internal const int SizeX = 128;
        internal const int SizeY = 64;
        internal const int SizeZ = 128;
        private const int ChunkSize = 16;
        private const int ChunksX = SizeX / ChunkSize;
        private const int ChunksZ = SizeZ / ChunkSize;

        /// <summary>
        /// Texture put whole on every face; when null the blocks are drawn in plain colours.
        /// </summary>
        public Texture2D _textureAtlas;

        private TechCraftGame game;
        private BlockType[,,] blocks;
        private BasicEffect effect;
        private VertexBuffer[,] chunkBuffers = new VertexBuffer[ChunksX, ChunksZ];
        private bool[,] chunkDirty = new bool[ChunksX, ChunksZ];
        private bool meshDirty;
        private VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[6 * 1024];
        private int vertexCount;

        // Plain colour of each block type, by its byte value (wrapping round).
        private static readonly Color[] BlockColors =
        {
            new Color(120, 180, 90),
            new Color(190, 140, 100),
            new Color(140, 140, 150),
            new Color(210, 190, 130),
            new Color(110, 150, 200),
            new Color(170, 110, 80),
        };

        // For each face: the offset to the neighbouring cell, its brightness, and its corners in
        // clockwise order seen from outside the cube.
        private static readonly Point3[] FaceNormals =
        {
            new Point3(0, 1, 0), new Point3(0, -1, 0), new Point3(1, 0, 0),
            new Point3(-1, 0, 0), new Point3(0, 0, 1), new Point3(0, 0, -1),
        };
        private static readonly float[] FaceShades = { 1.0f, 0.5f, 0.8f, 0.8f, 0.65f, 0.65f };
        private static readonly Vector3[][] FaceCorners =
        {
            new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 1, 1), new Vector3(0, 1, 1) },
            new[] { new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0), new Vector3(0, 0, 0) },
            new[] { new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0), new Vector3(1, 0, 0) },
            new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 0, 1) },
            new[] { new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 0, 1) },
            new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 0) },
        };
        private static readonly Vector2[] TopCorners =
        {
            new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1),
        };
        private static readonly Vector2[] SideCorners =
        {
            new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1),
        };
        private static readonly int[] QuadTriangles = { 0, 1, 2, 0, 2, 3 };

        public World(TechCraftGame game)
        {
            this.game = game;
        }

        public Lighting Lighting { get; private set; }

        /// <summary>
        /// Empties the world and creates the effect it draws with.
        /// </summary>
        public void Initialize()
        {
            blocks = new BlockType[SizeX, SizeY, SizeZ];
            Lighting = new Lighting(this);
            effect = new BasicEffect(game.GraphicsDevice);
            effect.VertexColorEnabled = true;
            effect.LightingEnabled = false;
            LightingChanged();
        }

        /// <summary>
        /// Adds every block of a saved list, each in the cell containing its position.
        /// </summary>
        public void loadFromSavableBlocks(List<BlockSavable> blockList)
        {
            foreach (BlockSavable block in blockList)
            {
                AddBlock((int)Math.Floor(block.Position.X), (int)Math.Floor(block.Position.Y),
                    (int)Math.Floor(block.Position.Z), (BlockType)block.BlockTypeSimple);
            }
        }

        /// <summary>
        /// Puts a block in cell (x, y, z); a cell outside the world is ignored.
        /// </summary>
        public void AddBlock(int x, int y, int z, BlockType blockType)
        {
            if (!Inside(x, y, z))
            {
                return;
            }
            blocks[x, y, z] = blockType;
            Lighting.BlockAdded(x, y, z);
            // The faces of the neighbouring columns may be hidden or shaded by the new block.
            MarkDirty(x, z);
            MarkDirty(x - 1, z);
            MarkDirty(x + 1, z);
            MarkDirty(x, z - 1);
            MarkDirty(x, z + 1);
        }

        /// <summary>
        /// The block in the cell containing the point; Air outside the world.
        /// </summary>
        public BlockType BlockAtPoint(Vector3 point)
        {
            return BlockAt((int)Math.Floor(point.X), (int)Math.Floor(point.Y), (int)Math.Floor(point.Z));
        }

        public bool SolidAtPoint(Vector3 point)
        {
            return BlockAtPoint(point) != BlockType.Air;
        }

        public void Update(GameTime gameTime)
        {
            if (meshDirty)
            {
                BuildMesh();
            }
        }

        /// <summary>
        /// Draws the blocks through the game's Camera. The flag (always false in the game) is not
        /// used.
        /// </summary>
        public void Draw(GameTime gameTime, bool flag)
        {
            if (meshDirty)
            {
                BuildMesh();
            }
            GraphicsDevice device = game.GraphicsDevice;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            effect.World = Matrix.Identity;
            effect.View = game.Camera.View;
            effect.Projection = game.Camera.Projection;
            effect.TextureEnabled = _textureAtlas != null;
            effect.Texture = _textureAtlas;
            effect.CurrentTechnique.Passes[0].Apply();
            foreach (VertexBuffer buffer in chunkBuffers)
            {
                if (buffer != null)
                {
                    device.SetVertexBuffer(buffer);
                    device.DrawPrimitives(PrimitiveType.TriangleList, 0, buffer.VertexCount / 3);
                }
            }
        }

        internal BlockType BlockAt(int x, int y, int z)
        {
            return Inside(x, y, z) ? blocks[x, y, z] : BlockType.Air;
        }

        internal void LightingChanged()
        {
            for (int cx = 0; cx < ChunksX; cx++)
            {
                for (int cz = 0; cz < ChunksZ; cz++)
                {
                    chunkDirty[cx, cz] = true;
                }
            }
            meshDirty = true;
        }

        private void MarkDirty(int x, int z)
        {
            if (x >= 0 && x < SizeX && z >= 0 && z < SizeZ)
            {
                chunkDirty[x / ChunkSize, z / ChunkSize] = true;
                meshDirty = true;
            }
        }

        private static bool Inside(int x, int y, int z)
        {
            return x >= 0 && x < SizeX && y >= 0 && y < SizeY && z >= 0 && z < SizeZ;
        }

        private void BuildMesh()
        {
            meshDirty = false;
            for (int cx = 0; cx < ChunksX; cx++)
            {
                for (int cz = 0; cz < ChunksZ; cz++)
                {
                    if (chunkDirty[cx, cz])
                    {
                        chunkDirty[cx, cz] = false;
                        BuildChunk(cx, cz);
                    }
                }
            }
        }

        private void BuildChunk(int cx, int cz)
        {
            vertexCount = 0;
            for (int x = cx * ChunkSize; x < (cx + 1) * ChunkSize; x++)
            {
                for (int y = 0; y < SizeY; y++)
                {
                    for (int z = cz * ChunkSize; z < (cz + 1) * ChunkSize; z++)
                    {
                        BlockType type = blocks[x, y, z];
                        if (type == BlockType.Air)
                        {
                            continue;
                        }
                        for (int face = 0; face < 6; face++)
                        {
                            Point3 n = FaceNormals[face];
                            if (BlockAt(x + n.X, y + n.Y, z + n.Z) == BlockType.Air)
                            {
                                AddFace(x, y, z, face, type);
                            }
                        }
                    }
                }
            }

            if (chunkBuffers[cx, cz] != null)
            {
                chunkBuffers[cx, cz].Dispose();
                chunkBuffers[cx, cz] = null;
            }
            if (vertexCount > 0)
            {
                VertexBuffer buffer = new VertexBuffer(game.GraphicsDevice, VertexPositionColorTexture.VertexDeclaration,
                    vertexCount, BufferUsage.WriteOnly);
                buffer.SetData(vertices, 0, vertexCount);
                chunkBuffers[cx, cz] = buffer;
            }
        }

        private void AddFace(int x, int y, int z, int face, BlockType type)
        {
            if (vertexCount + 6 > vertices.Length)
            {
                Array.Resize(ref vertices, vertices.Length * 2);
            }
            Point3 n = FaceNormals[face];
            // Faces are shaded by direction and by whether the cell in front is under the sky; the
            // plain colours also alternate slightly from cell to cell so single blocks show.
            float shade = FaceShades[face] * Lighting.Light(x + n.X, y + n.Y, z + n.Z);
            Color color;
            if (_textureAtlas != null)
            {
                color = new Color(shade, shade, shade);
            }
            else
            {
                if (((x + y + z) & 1) == 1)
                {
                    shade *= 0.92f;
                }
                color = BlockColors[(int)type % BlockColors.Length] * shade;
                color.A = 255;
            }
            Vector3 origin = new Vector3(x, y, z);
            Vector3[] corners = FaceCorners[face];
            Vector2[] uvs = n.Y != 0 ? TopCorners : SideCorners;
            foreach (int i in QuadTriangles)
            {
                vertices[vertexCount++] = new VertexPositionColorTexture(origin + corners[i], color, uvs[i]);
            }
        }

        private struct Point3
        {
            public int X, Y, Z;

            public Point3(int x, int y, int z)
            {
                X = x;
                Y = y;
                Z = z;
            }
        }
    }
}
