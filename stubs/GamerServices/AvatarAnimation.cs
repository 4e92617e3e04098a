// Stand-in for XNA's avatar animations: the preset idles hold the bind pose (identity bone
// transforms) but keep real time, since the game reads CurrentPosition and Length.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public interface IAvatarAnimation
    {
        /// <summary>Each bone's transform, applied before its bind pose (identity: the bind pose).</summary>
        IList<Matrix> BoneTransforms { get; }

        TimeSpan CurrentPosition { get; set; }

        TimeSpan Length { get; }

        void Update(TimeSpan elapsedAnimationTime, bool loop);
    }

    public enum AvatarAnimationPreset
    {
        Stand0,
        Stand1,
        Stand2,
        Stand3,
        Stand4,
        Stand5,
        Stand6,
        Stand7,
        Clap,
        Wave,
        Celebrate
    }

    public class AvatarAnimation : IAvatarAnimation
    {
        private readonly Matrix[] boneTransforms;

        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            // Each preset lasts 3 to 6 seconds.
            Length = TimeSpan.FromSeconds(3 + (int)preset % 4);
            boneTransforms = new Matrix[AvatarRenderer.BoneCount];
            for (int i = 0; i < boneTransforms.Length; i++)
            {
                boneTransforms[i] = Matrix.Identity;
            }
        }

        public IList<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        public TimeSpan CurrentPosition { get; set; }

        public TimeSpan Length { get; private set; }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition = Advance(CurrentPosition, elapsedAnimationTime, Length, loop);
        }

        /// <summary>Moves a clip position on by elapsed: wrapping past the length when looping, else stopping at it.</summary>
        internal static TimeSpan Advance(TimeSpan position, TimeSpan elapsed, TimeSpan length, bool loop)
        {
            position += elapsed;
            if (position < TimeSpan.Zero)
            {
                position = TimeSpan.Zero;
            }
            if (position >= length)
            {
                if (loop && length > TimeSpan.Zero)
                {
                    position = TimeSpan.FromTicks(position.Ticks % length.Ticks);
                }
                else
                {
                    position = length;
                }
            }
            return position;
        }
    }
}
