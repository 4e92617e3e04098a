// Stand-in for XNA's AvatarRenderer: a simple 71-bone skeleton about 1.8 units tall, standing on its
// World origin and facing -Z, drawn as a few coloured boxes (body, head, arms, legs) with BasicEffect.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarRendererState
    {
        Loading,
        Ready,
        Unavailable
    }

    /// <summary>
    /// Unlike XNA's renderer, this class is not IDisposable and has no Dispose method.
    /// </summary>
    public class AvatarRenderer
    {
        public const int BoneCount = 71;

        private const int Skin = 0, Shirt = 1, Trousers = 2, Hair = 3, Shoes = 4, Eyes = 5;

        private static readonly Matrix[] bindPose = new Matrix[BoneCount];
        private static readonly int[] parentBones = new int[BoneCount];
        private static readonly VertexPositionNormalTexture[] cube = new VertexPositionNormalTexture[36];
        private static readonly List<Part> parts = new List<Part>();
        private static readonly Part longHair = new Part(AvatarBone.Head, -0.13f, -0.02f, 0.02f, 0.13f, 0.2f, 0.135f, Hair);

        private static readonly Vector3[] skinTones =
        {
            new Vector3(1.0f, 0.85f, 0.72f), new Vector3(0.94f, 0.76f, 0.6f), new Vector3(0.78f, 0.57f, 0.42f),
            new Vector3(0.55f, 0.38f, 0.26f), new Vector3(0.36f, 0.24f, 0.16f)
        };
        private static readonly Vector3[] hairColours =
        {
            new Vector3(0.08f, 0.06f, 0.05f), new Vector3(0.35f, 0.2f, 0.1f), new Vector3(0.9f, 0.78f, 0.45f),
            new Vector3(0.6f, 0.22f, 0.08f), new Vector3(0.6f, 0.6f, 0.6f)
        };
        private static readonly Vector3[] trouserColours =
        {
            new Vector3(0.15f, 0.2f, 0.45f), new Vector3(0.1f, 0.1f, 0.1f), new Vector3(0.6f, 0.55f, 0.4f),
            new Vector3(0.4f, 0.4f, 0.42f)
        };

        private readonly AvatarDescription description;
        private readonly Vector3[] colours = new Vector3[6];
        private readonly Matrix[] boneWorlds = new Matrix[BoneCount];
        private BasicEffect effect;

        static AvatarRenderer()
        {
            SetBone(AvatarBone.Root, null, 0, 0, 0);
            SetBone(AvatarBone.BackLower, AvatarBone.Root, 0, 0.95f, 0);
            SetBone(AvatarBone.LegLeftUpper, AvatarBone.BackLower, -0.1f, 0, 0);
            SetBone(AvatarBone.LegRightUpper, AvatarBone.BackLower, 0.1f, 0, 0);
            SetBone(AvatarBone.BackUpper, AvatarBone.BackLower, 0, 0.3f, 0);
            SetBone(AvatarBone.LegLeftLower, AvatarBone.LegLeftUpper, 0, -0.45f, 0);
            SetBone(AvatarBone.LegRightLower, AvatarBone.LegRightUpper, 0, -0.45f, 0);
            SetBone(AvatarBone.CollarLeft, AvatarBone.BackUpper, -0.05f, 0.2f, 0);
            SetBone(AvatarBone.CollarRight, AvatarBone.BackUpper, 0.05f, 0.2f, 0);
            SetBone(AvatarBone.Neck, AvatarBone.BackUpper, 0, 0.25f, 0);
            SetBone(AvatarBone.AnkleLeft, AvatarBone.LegLeftLower, 0, -0.42f, 0);
            SetBone(AvatarBone.AnkleRight, AvatarBone.LegRightLower, 0, -0.42f, 0);
            SetBone(AvatarBone.ShoulderLeft, AvatarBone.CollarLeft, -0.19f, 0, 0);
            SetBone(AvatarBone.ShoulderRight, AvatarBone.CollarRight, 0.19f, 0, 0);
            SetBone(AvatarBone.Head, AvatarBone.Neck, 0, 0.08f, 0);
            SetBone(AvatarBone.ElbowLeft, AvatarBone.ShoulderLeft, 0, -0.28f, 0);
            SetBone(AvatarBone.ElbowRight, AvatarBone.ShoulderRight, 0, -0.28f, 0);
            SetBone(AvatarBone.WristLeft, AvatarBone.ElbowLeft, 0, -0.25f, 0);
            SetBone(AvatarBone.WristRight, AvatarBone.ElbowRight, 0, -0.25f, 0);
            SetBone(AvatarBone.ToeLeft, AvatarBone.AnkleLeft, 0, -0.06f, -0.13f);
            SetBone(AvatarBone.ToeRight, AvatarBone.AnkleRight, 0, -0.06f, -0.13f);
            SetBone(AvatarBone.HandLeft, AvatarBone.WristLeft, 0, -0.03f, 0);
            SetBone(AvatarBone.HandRight, AvatarBone.WristRight, 0, -0.03f, 0);
            SetBone(AvatarBone.HandYSlotLeft, AvatarBone.HandLeft, 0, -0.06f, 0);
            SetBone(AvatarBone.HandYSlotRight, AvatarBone.HandRight, 0, -0.06f, 0);
            SetFingers(AvatarBone.FingerThumb1Left, AvatarBone.HandLeft);
            SetBone(AvatarBone.Jaw, AvatarBone.Head, 0, 0.04f, -0.06f);
            SetBone(AvatarBone.EyeLeft, AvatarBone.Head, -0.055f, 0.125f, -0.12f);
            SetBone(AvatarBone.EyeRight, AvatarBone.Head, 0.055f, 0.125f, -0.12f);
            SetBone(AvatarBone.EyebrowLeft, AvatarBone.Head, -0.055f, 0.16f, -0.12f);
            SetBone(AvatarBone.EyebrowRight, AvatarBone.Head, 0.055f, 0.16f, -0.12f);
            SetBone(AvatarBone.LipUpper, AvatarBone.Head, 0, 0.06f, -0.12f);
            SetBone(AvatarBone.LipLower, AvatarBone.Head, 0, 0.045f, -0.12f);
            SetBone(AvatarBone.Nose, AvatarBone.Head, 0, 0.09f, -0.12f);
            SetBone(AvatarBone.PropLeft, AvatarBone.HandLeft, 0, -0.06f, -0.03f);
            SetBone(AvatarBone.PropRight, AvatarBone.HandRight, 0, -0.06f, -0.03f);
            SetFingers(AvatarBone.FingerThumb1Right, AvatarBone.HandRight);
            SetBone(AvatarBone.HeadSlot, AvatarBone.Head, 0, 0.26f, 0);
            SetBone(AvatarBone.BackSlot, AvatarBone.BackUpper, 0, 0.1f, 0.12f);
            SetBone(AvatarBone.HipSlotLeft, AvatarBone.BackLower, -0.18f, 0, 0);
            SetBone(AvatarBone.HipSlotRight, AvatarBone.BackLower, 0.18f, 0, 0);
            SetBone(AvatarBone.FootSlotLeft, AvatarBone.AnkleLeft, 0, -0.08f, 0);
            SetBone(AvatarBone.FootSlotRight, AvatarBone.AnkleRight, 0, -0.08f, 0);

            parts.Add(new Part(AvatarBone.BackLower, -0.17f, -0.05f, -0.1f, 0.17f, 0.1f, 0.1f, Trousers));
            parts.Add(new Part(AvatarBone.BackLower, -0.17f, 0.1f, -0.1f, 0.17f, 0.3f, 0.1f, Shirt));
            parts.Add(new Part(AvatarBone.BackUpper, -0.19f, 0, -0.11f, 0.19f, 0.22f, 0.11f, Shirt));
            parts.Add(new Part(AvatarBone.Neck, -0.04f, -0.05f, -0.04f, 0.04f, 0.1f, 0.04f, Skin));
            parts.Add(new Part(AvatarBone.Head, -0.12f, 0, -0.12f, 0.12f, 0.24f, 0.12f, Skin));
            parts.Add(new Part(AvatarBone.Head, -0.13f, 0.17f, -0.13f, 0.13f, 0.26f, 0.13f, Hair));
            parts.Add(new Part(AvatarBone.EyeLeft, -0.025f, -0.015f, -0.01f, 0.025f, 0.015f, 0.005f, Eyes));
            parts.Add(new Part(AvatarBone.EyeRight, -0.025f, -0.015f, -0.01f, 0.025f, 0.015f, 0.005f, Eyes));
            foreach (AvatarBone side in new[] { AvatarBone.ShoulderLeft, AvatarBone.ShoulderRight })
            {
                parts.Add(new Part(side, -0.05f, -0.28f, -0.05f, 0.05f, 0.02f, 0.05f, Shirt));
            }
            foreach (AvatarBone side in new[] { AvatarBone.ElbowLeft, AvatarBone.ElbowRight })
            {
                parts.Add(new Part(side, -0.045f, -0.25f, -0.045f, 0.045f, 0, 0.045f, Skin));
            }
            foreach (AvatarBone side in new[] { AvatarBone.HandLeft, AvatarBone.HandRight })
            {
                parts.Add(new Part(side, -0.025f, -0.09f, -0.045f, 0.025f, 0.02f, 0.04f, Skin));
            }
            foreach (AvatarBone side in new[] { AvatarBone.LegLeftUpper, AvatarBone.LegRightUpper })
            {
                parts.Add(new Part(side, -0.075f, -0.45f, -0.075f, 0.075f, 0.05f, 0.075f, Trousers));
            }
            foreach (AvatarBone side in new[] { AvatarBone.LegLeftLower, AvatarBone.LegRightLower })
            {
                parts.Add(new Part(side, -0.065f, -0.42f, -0.065f, 0.065f, 0, 0.065f, Trousers));
            }
            foreach (AvatarBone side in new[] { AvatarBone.AnkleLeft, AvatarBone.AnkleRight })
            {
                parts.Add(new Part(side, -0.06f, -0.08f, -0.17f, 0.06f, 0.04f, 0.06f, Shoes));
            }

            // A unit cube about the origin, two triangles a face.
            Vector3[] normals = { Vector3.UnitX, -Vector3.UnitX, Vector3.UnitY, -Vector3.UnitY, Vector3.UnitZ, -Vector3.UnitZ };
            int v = 0;
            foreach (Vector3 normal in normals)
            {
                Vector3 up = normal.Y != 0 ? Vector3.UnitZ : Vector3.UnitY;
                Vector3 side = Vector3.Cross(normal, up);
                Vector3 a = (normal - side - up) / 2, b = (normal + side - up) / 2;
                Vector3 c = (normal + side + up) / 2, d = (normal - side + up) / 2;
                foreach (Vector3 corner in new[] { a, b, c, a, c, d })
                {
                    cube[v++] = new VertexPositionNormalTexture(corner, normal, Vector2.Zero);
                }
            }
        }

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
            description = avatarDescription;
            uint hash = 2166136261;
            if (description.IsValid)
            {
                foreach (byte b in description.Description)
                {
                    hash = (hash ^ b) * 16777619;
                }
            }
            colours[Skin] = skinTones[hash % skinTones.Length];
            colours[Hair] = hairColours[(hash >> 4) % hairColours.Length];
            colours[Trousers] = trouserColours[(hash >> 8) % trouserColours.Length];
            colours[Shirt] = new Vector3(0.2f + (hash >> 12 & 0xFF) / 320f, 0.2f + (hash >> 20 & 0xFF) / 320f, 0.2f + (hash >> 24 & 0xFF) / 320f);
            colours[Shoes] = new Vector3(0.2f, 0.17f, 0.15f);
            colours[Eyes] = new Vector3(0.05f, 0.05f, 0.08f);
            // Ready as soon as it is built and never Loading or Unavailable, whereas XNA's
            // renderer starts in Loading and loads the avatar in the background.
            State = AvatarRendererState.Ready;
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        public AvatarRendererState State { get; private set; }

        public Matrix World { get; set; }

        public Matrix View { get; set; }

        public Matrix Projection { get; set; }

        /// <summary>Each bone's bind transform relative to its parent (a translation).</summary>
        public IList<Matrix> BindPose
        {
            get { return Array.AsReadOnly(bindPose); }
        }

        /// <summary>Each bone's parent index (always lower than its own), -1 for the root.</summary>
        public IList<int> ParentBones
        {
            get { return Array.AsReadOnly(parentBones); }
        }

        /// <summary>Draws the figure at World in the animation's pose.</summary>
        public void Draw(IAvatarAnimation animation)
        {
            Game game = GamerServicesComponent.CurrentGame;
            if (game == null)
            {
                throw new InvalidOperationException("A GamerServicesComponent must be made before avatars are drawn.");
            }
            GraphicsDevice device = game.GraphicsDevice;
            if (effect == null || effect.GraphicsDevice != device)
            {
                effect = new BasicEffect(device);
                effect.EnableDefaultLighting();
            }

            IList<Matrix> transforms = animation != null ? animation.BoneTransforms : null;
            for (int bone = 0; bone < BoneCount; bone++)
            {
                Matrix local = transforms != null ? transforms[bone] * bindPose[bone] : bindPose[bone];
                boneWorlds[bone] = local * (parentBones[bone] == -1 ? World : boneWorlds[parentBones[bone]]);
            }

            BlendState blendState = device.BlendState;
            DepthStencilState depthStencilState = device.DepthStencilState;
            RasterizerState rasterizerState = device.RasterizerState;
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullNone;
            effect.View = View;
            effect.Projection = Projection;
            foreach (Part part in parts)
            {
                DrawPart(device, part);
            }
            if (description.BodyType == AvatarBodyType.Female)
            {
                DrawPart(device, longHair);
            }
            device.BlendState = blendState;
            device.DepthStencilState = depthStencilState;
            device.RasterizerState = rasterizerState;
        }

        private void DrawPart(GraphicsDevice device, Part part)
        {
            effect.World = Matrix.CreateScale(part.Max - part.Min) * Matrix.CreateTranslation((part.Min + part.Max) / 2) * boneWorlds[(int)part.Bone];
            effect.DiffuseColor = colours[part.Colour];
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserPrimitives(PrimitiveType.TriangleList, cube, 0, 12);
        }

        private static void SetBone(AvatarBone bone, AvatarBone? parent, float x, float y, float z)
        {
            parentBones[(int)bone] = parent.HasValue ? (int)parent.Value : -1;
            bindPose[(int)bone] = Matrix.CreateTranslation(x, y, z);
        }

        /// <summary>Three joints for each of five fingers, from the thumb's first joint on, hanging from the hand.</summary>
        private static void SetFingers(AvatarBone first, AvatarBone hand)
        {
            for (int finger = 0; finger < 5; finger++)
            {
                AvatarBone joint = first + finger * 3;
                float z = finger == 0 ? -0.04f : -0.041f + 0.016f * finger;
                SetBone(joint, hand, 0, finger == 0 ? -0.04f : -0.09f, z);
                SetBone(joint + 1, joint, 0, -0.025f, 0);
                SetBone(joint + 2, joint + 1, 0, -0.02f, 0);
            }
        }

        /// <summary>A box in a bone's space, with one of the figure's colours.</summary>
        private struct Part
        {
            public AvatarBone Bone;
            public Vector3 Min;
            public Vector3 Max;
            public int Colour;

            public Part(AvatarBone bone, float minX, float minY, float minZ, float maxX, float maxY, float maxZ, int colour)
            {
                Bone = bone;
                Min = new Vector3(minX, minY, minZ);
                Max = new Vector3(maxX, maxY, maxZ);
                Colour = colour;
            }
        }
    }
}
