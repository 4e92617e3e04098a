// Stand-in for the game's custom avatar animations: CustomAvatarAnimationData clips of a few bones swinging.
using System;
using System.Collections.Generic;
using System.IO;

static class Animations
{
    // Type readers; the content types live in the replacement library, assembly "Stubs".
    static readonly string[] Readers =
    {
        "Microsoft.Xna.Framework.Content.ReflectiveReader`1[[AvatarAnimationCore.CustomAvatarAnimationData, Stubs]]",
        "Microsoft.Xna.Framework.Content.StringReader",
        "Microsoft.Xna.Framework.Content.TimeSpanReader",
        "Microsoft.Xna.Framework.Content.ListReader`1[[AvatarAnimationCore.Keyframe, Stubs]]",
        "Microsoft.Xna.Framework.Content.ReflectiveReader`1[[AvatarAnimationCore.Keyframe, Stubs]]",
        "Microsoft.Xna.Framework.Content.Int32Reader",
        "Microsoft.Xna.Framework.Content.MatrixReader",
        "Microsoft.Xna.Framework.Content.ListReader`1[[AvatarAnimationCore.ExpressionKeyframe, Stubs]]",
        "Microsoft.Xna.Framework.Content.ReflectiveReader`1[[AvatarAnimationCore.ExpressionKeyframe, Stubs]]",
    };

    // AvatarBone values. The avatar faces -Z and its arms and legs hang along -Y, so a turn about X
    // by a positive angle swings a limb forward and one about Z by a positive angle lifts the right arm sideways.
    const int Root = 0, LegLeftUpper = 2, LegRightUpper = 3, LegLeftLower = 5, LegRightLower = 6;
    const int ShoulderLeft = 12, ShoulderRight = 13, ElbowLeft = 15, ElbowRight = 16;

    /// <summary>One keyframe: bone, time in seconds, turn about X and about Z (radians).</summary>
    class Key
    {
        public int Bone;
        public double Time;
        public float X;
        public float Z;
    }

    public static void Write(string contentDir)
    {
        Clip(contentDir, "Avatar/walk", "walk", 1.0, Cycle(1.0, 0.45f, 0.4f, 0));
        Clip(contentDir, "Avatar/run", "run", 0.6, Cycle(0.6, 0.9f, 0.8f, -1.2f));

        var jump = new List<Key>();
        foreach (int arm in new[] { ShoulderLeft, ShoulderRight })
        {
            jump.Add(Turn(arm, 0, 0.5f, 0));
            jump.Add(Turn(arm, 0.2, 2.6f, 0));
            jump.Add(Turn(arm, 0.7, 1.2f, 0));
        }
        foreach (int leg in new[] { LegLeftUpper, LegRightUpper })
        {
            jump.Add(Turn(leg, 0, 0.6f, 0));
            jump.Add(Turn(leg, 0.2, 0, 0));
            jump.Add(Turn(leg, 0.7, 0.3f, 0));
        }
        foreach (int knee in new[] { LegLeftLower, LegRightLower })
        {
            jump.Add(Turn(knee, 0, -1.0f, 0));
            jump.Add(Turn(knee, 0.2, 0, 0));
            jump.Add(Turn(knee, 0.7, -0.5f, 0));
        }
        Clip(contentDir, "Avatar/Jump", "Jump", 1.0, jump);

        Clip(contentDir, "Avatar/Punch", "Punch", 0.5, new List<Key>
        {
            Turn(ShoulderRight, 0, 0.3f, 0), Turn(ElbowRight, 0, -1.4f, 0),
            Turn(ShoulderRight, 0.15, 1.5f, 0), Turn(ElbowRight, 0.15, 0, 0),
            Turn(ShoulderRight, 0.35, 0.3f, 0), Turn(ElbowRight, 0.35, -1.0f, 0),
        });

        // Falls over backwards about the feet and lies still.
        var faint = new List<Key>();
        for (int i = 0; i <= 6; i++)
        {
            faint.Add(Turn(Root, i * 0.1, 1.45f * i / 6, 0));
        }
        faint.Add(Turn(ShoulderLeft, 0.6, 0, -1.2f));
        faint.Add(Turn(ShoulderRight, 0.6, 0, 1.2f));
        Clip(contentDir, "Avatar/Faint", "Faint", 1.5, faint);

        // Arms held out to the sides, flapping.
        var fly = new List<Key>();
        for (int i = 0; i < 8; i++)
        {
            float lift = 1.3f + 0.35f * (float)Math.Sin(i * Math.PI / 4);
            fly.Add(Turn(ShoulderLeft, i * 0.125, 0, -lift));
            fly.Add(Turn(ShoulderRight, i * 0.125, 0, lift));
        }
        Clip(contentDir, "Avatar/Fly", "Fly", 1.0, fly);

        Clip(contentDir, "Avatar/swingHammer", "swingHammer", 0.8, new List<Key>
        {
            Turn(ShoulderRight, 0, 0.5f, 0),
            Turn(ShoulderRight, 0.15, 2.0f, 0),
            Turn(ShoulderRight, 0.3, 2.9f, 0),
            Turn(ShoulderRight, 0.45, 1.8f, 0),
            Turn(ShoulderRight, 0.55, 0.9f, 0),
            Turn(ShoulderRight, 0.7, 0.5f, 0),
        });

        Clip(contentDir, "Avatar/throw", "throw", 1.0, new List<Key>
        {
            Turn(ShoulderRight, 0, -0.6f, 0),
            Turn(ShoulderRight, 0.3, -1.2f, 0),
            Turn(ShoulderRight, 0.55, 0.6f, 0),
            Turn(ShoulderRight, 0.65, 1.4f, 0),
            Turn(ShoulderRight, 0.85, 0.4f, 0),
        });
    }

    static Key Turn(int bone, double time, float x, float z)
    {
        return new Key { Bone = bone, Time = time, X = x, Z = z };
    }

    /// <summary>A walking cycle in 8 steps: arms and legs swing in opposite pairs, elbows held at elbow.</summary>
    static List<Key> Cycle(double length, float arms, float legs, float elbow)
    {
        var keys = new List<Key>();
        for (int i = 0; i < 8; i++)
        {
            double time = length * i / 8;
            float swing = (float)Math.Sin(i * Math.PI / 4);
            keys.Add(Turn(ShoulderLeft, time, arms * swing, 0));
            keys.Add(Turn(ShoulderRight, time, -arms * swing, 0));
            keys.Add(Turn(LegLeftUpper, time, -legs * swing, 0));
            keys.Add(Turn(LegRightUpper, time, legs * swing, 0));
            if (elbow != 0)
            {
                keys.Add(Turn(ElbowLeft, time, -elbow, 0));
                keys.Add(Turn(ElbowRight, time, -elbow, 0));
            }
        }
        return keys;
    }

    /// <summary>Writes one clip: Name, Length, Keyframes, ExpressionKeyframes (one neutral face at the start).</summary>
    static void Clip(string contentDir, string asset, string name, double seconds, List<Key> keys)
    {
        Xnb.Write(contentDir, asset, Readers, w =>
        {
            // Reference-typed members are preceded by their reader index; value types are written bare.
            w.Write7BitEncodedInt(2);
            w.Write(name);
            w.Write(TimeSpan.FromSeconds(seconds).Ticks);

            w.Write7BitEncodedInt(4);
            w.Write(keys.Count);
            foreach (Key key in keys)
            {
                w.Write7BitEncodedInt(5);
                w.Write(key.Bone);
                w.Write(TimeSpan.FromSeconds(key.Time).Ticks);
                WriteRotation(w, key.X, key.Z);
            }

            w.Write7BitEncodedInt(8);
            w.Write(1);
            w.Write7BitEncodedInt(9);
            w.Write(TimeSpan.Zero.Ticks);
            w.Write(0);
        });
    }

    /// <summary>Writes the matrix of a turn about X followed by one about Z (XNA row-vector layout, M11 first).</summary>
    static void WriteRotation(BinaryWriter w, float x, float z)
    {
        float cx = (float)Math.Cos(x), sx = (float)Math.Sin(x), cz = (float)Math.Cos(z), sz = (float)Math.Sin(z);
        // RotationX = [1 0 0; 0 cx sx; 0 -sx cx], RotationZ = [cz sz 0; -sz cz 0; 0 0 1]; product RotationX * RotationZ.
        float[] m =
        {
            cz, sz, 0, 0,
            -cx * sz, cx * cz, sx, 0,
            sx * sz, -sx * cz, cx, 0,
            0, 0, 0, 1,
        };
        foreach (float f in m)
        {
            w.Write(f);
        }
    }
}
