// Stand-in for the game's 3D models: each is a few lit, single-coloured boxes sized for the scale it is drawn at.
using System;
using System.Collections.Generic;
using System.IO;

static class Models
{
    static readonly string[] Readers =
    {
        "Microsoft.Xna.Framework.Content.ModelReader",
        "Microsoft.Xna.Framework.Content.StringReader",
        "Microsoft.Xna.Framework.Content.VertexBufferReader",
        "Microsoft.Xna.Framework.Content.IndexBufferReader",
        "Microsoft.Xna.Framework.Content.BasicEffectReader",
        // Not referenced by index: the vertex buffer reader finds the declaration reader by type in this list.
        "Microsoft.Xna.Framework.Content.VertexDeclarationReader",
    };

    public static void Write(string contentDir)
    {
        // Drawn at 0.01 and turned half round, so model -Z faces the menu camera: a desk with the laptop on it.
        Model(contentDir, "Models/Laptop/Laptop", Rgb(70, 70, 85),
            Box(-45, 0, -100, 45, 28, -40), Box(-35, 28, -78, 35, 31, -50), Box(-35, 31, -84, 35, 72, -80));
        // Drawn at 0.01; the flame sits at model (12, 100, 0).
        Model(contentDir, "Models/Torch", Rgb(110, 70, 40),
            Box(8, -180, -4, 16, 88, 4), Box(4, 88, -8, 20, 100, 8));
        // Drawn at 0.25 as a relic, 0.11 in the hand: a handle up +Y with the head on top.
        Model(contentDir, "Models/Relics/Hammer/hammer_fbx", Rgb(150, 150, 160),
            Box(-0.2f, 0, -0.2f, 0.2f, 4, 0.2f), Box(-1.2f, 3.2f, -0.5f, 1.2f, 4.4f, 0.5f));
        Model(contentDir, "Models/Relics/Heart/heart", Rgb(220, 30, 50),
            Box(-1, 0.8f, -0.4f, 0.1f, 2, 0.4f), Box(-0.1f, 0.8f, -0.4f, 1, 2, 0.4f), Box(-0.6f, 0, -0.35f, 0.6f, 1, 0.35f));
        Model(contentDir, "Models/Relics/Tablet/tablet", Rgb(120, 140, 120),
            Box(-1.5f, -2, -0.3f, 1.5f, 2, 0.3f));
        Model(contentDir, "Models/Relics/Wings/wings", Rgb(240, 240, 250),
            Box(-3.3f, 0.5f, -0.15f, -0.3f, 3.5f, 0.15f), Box(0.3f, 0.5f, -0.15f, 3.3f, 3.5f, 0.15f));
        // Drawn at 0.15 as relics and 0.04 when held or thrown.
        Model(contentDir, "Models/Relics/Orbs/IceOrb", Rgb(150, 220, 255), Box(-1.5f, -0.5f, -1.5f, 1.5f, 2.5f, 1.5f));
        Model(contentDir, "Models/Relics/Orbs/FireOrb", Rgb(255, 120, 30), Box(-1.5f, -0.5f, -1.5f, 1.5f, 2.5f, 1.5f));
        // Drawn at 0.18 standing on its feet: about 0.75 units tall.
        Model(contentDir, "Models/Enemies/Penguin/Penguin", Rgb(50, 60, 90),
            Box(-1.1f, 0, -1, 1.1f, 3, 1), Box(-0.8f, 3, -0.8f, 0.8f, 4.2f, 0.8f));
        // Drawn at 0.2 floating (0.07 as its fire shot).
        Model(contentDir, "Models/Enemies/Eye/Eyeball", Rgb(235, 235, 225), Box(-1.5f, 0.5f, -1.5f, 1.5f, 3.5f, 1.5f));
        // Drawn at 0.001: about 0.2 units.
        Model(contentDir, "Models/Skull", Rgb(230, 225, 200),
            Box(-100, -60, -100, 100, 100, 100), Box(-70, -100, -70, 70, -60, 70));
        // Drawn at up to 0.08, spinning about their centre.
        Model(contentDir, "Models/BlockCoins/SilverBlockCoin", Rgb(200, 200, 210), Box(-1.5f, -1.5f, -1.5f, 1.5f, 1.5f, 1.5f));
        Model(contentDir, "Models/BlockCoins/GoldBlockCoin", Rgb(250, 200, 50), Box(-1.5f, -1.5f, -1.5f, 1.5f, 1.5f, 1.5f));
        Model(contentDir, "Models/BlockCoins/PlatinumBlockCoin", Rgb(180, 230, 240), Box(-1.5f, -1.5f, -1.5f, 1.5f, 1.5f, 1.5f));
        // The sky cube: its effect is replaced by the skybox effect when drawn.
        Model(contentDir, "Skyboxes/cube", Rgb(255, 255, 255), Box(-1, -1, -1, 1, 1, 1));
    }

    static float[] Rgb(int r, int g, int b)
    {
        return new[] { r / 255f, g / 255f, b / 255f };
    }

    /// <summary>A box from corner (x0, y0, z0) to (x1, y1, z1).</summary>
    static float[] Box(float x0, float y0, float z0, float x1, float y1, float z1)
    {
        return new[] { x0, y0, z0, x1, y1, z1 };
    }

    /// <summary>Writes a model of one bone and one mesh with one part holding all the boxes and a BasicEffect.</summary>
    static void Model(string contentDir, string name, float[] color, params float[][] boxes)
    {
        // VertexPositionNormalTexture: position, normal, texture coordinate; 4 corners and 6 indices a face.
        var vertices = new List<float>();
        var indices = new List<ushort>();
        float[] min = { float.MaxValue, float.MaxValue, float.MaxValue };
        float[] max = { float.MinValue, float.MinValue, float.MinValue };
        foreach (float[] box in boxes)
        {
            for (int i = 0; i < 3; i++)
            {
                min[i] = Math.Min(min[i], box[i]);
                max[i] = Math.Max(max[i], box[i + 3]);
            }
            for (int axis = 0; axis < 3; axis++)
            {
                for (int side = 0; side < 2; side++)
                {
                    // The face lies at box[axis] or box[axis + 3]; u and v are the other two axes,
                    // ordered so the corners wind clockwise seen from outside.
                    int u = (axis + (side == 0 ? 2 : 1)) % 3, v = (axis + (side == 0 ? 1 : 2)) % 3;
                    int start = vertices.Count / 8;
                    for (int corner = 0; corner < 4; corner++)
                    {
                        var p = new float[3];
                        p[axis] = box[axis + side * 3];
                        p[u] = corner == 1 || corner == 2 ? box[u + 3] : box[u];
                        p[v] = corner >= 2 ? box[v + 3] : box[v];
                        var n = new float[3];
                        n[axis] = side == 0 ? -1 : 1;
                        vertices.AddRange(p);
                        vertices.AddRange(n);
                        vertices.Add(corner == 1 || corner == 2 ? 1 : 0);
                        vertices.Add(corner >= 2 ? 1 : 0);
                    }
                    foreach (int i in new[] { 0, 2, 1, 0, 3, 2 })
                    {
                        indices.Add((ushort)(start + i));
                    }
                }
            }
        }

        Xnb.Write(contentDir, name, Readers, 3, w =>
        {
            // Bones: one root bone, no parent, no children.
            w.Write(1u);
            WriteString(w, "Root");
            WriteMatrixIdentity(w);
            w.Write((byte)0);
            w.Write(0u);

            // Meshes: one, on bone 0, with one part using shared resources 1-3.
            w.Write(1);
            WriteString(w, "Mesh");
            w.Write((byte)1);
            for (int i = 0; i < 3; i++)
            {
                w.Write((min[i] + max[i]) / 2);
            }
            w.Write((float)Math.Sqrt(Sq(max[0] - min[0]) + Sq(max[1] - min[1]) + Sq(max[2] - min[2])) / 2);
            w.Write7BitEncodedInt(0);
            w.Write(1);
            w.Write(0);
            w.Write(vertices.Count / 8);
            w.Write(0);
            w.Write(indices.Count / 3);
            w.Write7BitEncodedInt(0);
            w.Write7BitEncodedInt(1);
            w.Write7BitEncodedInt(2);
            w.Write7BitEncodedInt(3);

            // Root bone and (null) tag.
            w.Write((byte)1);
            w.Write7BitEncodedInt(0);

            // Shared resource 1: the vertex buffer with its declaration.
            w.Write7BitEncodedInt(3);
            w.Write(32);
            w.Write(3);
            WriteElement(w, 0, 2, 0);
            WriteElement(w, 12, 2, 3);
            WriteElement(w, 24, 1, 2);
            w.Write((uint)(vertices.Count / 8));
            foreach (float f in vertices)
            {
                w.Write(f);
            }

            // Shared resource 2: 16-bit indices.
            w.Write7BitEncodedInt(4);
            w.Write(true);
            w.Write(indices.Count * 2);
            foreach (ushort i in indices)
            {
                w.Write(i);
            }

            // Shared resource 3: the BasicEffect (no texture; diffuse, emissive, specular, power, alpha, vertex colours).
            w.Write7BitEncodedInt(5);
            w.Write("");
            foreach (float c in color)
            {
                w.Write(c);
            }
            foreach (float c in color)
            {
                w.Write(c * 0.15f);
            }
            for (int i = 0; i < 3; i++)
            {
                w.Write(0.2f);
            }
            w.Write(16f);
            w.Write(1f);
            w.Write(false);
        });
    }

    static float Sq(float x)
    {
        return x * x;
    }

    static void WriteString(BinaryWriter w, string s)
    {
        w.Write7BitEncodedInt(2);
        w.Write(s);
    }

    static void WriteMatrixIdentity(BinaryWriter w)
    {
        for (int i = 0; i < 16; i++)
        {
            w.Write(i % 5 == 0 ? 1f : 0f);
        }
    }

    /// <summary>A vertex element: offset, VertexElementFormat (1 Vector2, 2 Vector3), VertexElementUsage (0 Position, 2 TextureCoordinate, 3 Normal), usage index 0.</summary>
    static void WriteElement(BinaryWriter w, int offset, int format, int usage)
    {
        w.Write(offset);
        w.Write(format);
        w.Write(usage);
        w.Write(0);
    }
}
