// Replacement for the custom avatar animation player: plays a clip's bone keyframes over its length,
// each bone holding its latest keyframe (identity before its first).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarAnimationCore
{
    public class CustomAvatarAnimationPlayer : IAvatarAnimation
    {
        private readonly List<Keyframe> keyframes;
        private readonly Matrix[] boneTransforms = new Matrix[AvatarRenderer.BoneCount];
        private TimeSpan currentPosition;

        /// <summary>The expression keyframes go unused: the stand-in avatar has no face to show them.</summary>
        public CustomAvatarAnimationPlayer(string name, TimeSpan length, List<Keyframe> keyframes, List<ExpressionKeyframe> expressionKeyframes)
        {
            Length = length;
            // Ordered by time (a stable sort, keeping the file's order for equal times), so a pass in
            // order leaves each bone at its latest keyframe.
            this.keyframes = keyframes.OrderBy(keyframe => keyframe.Time).ToList();
            CurrentPosition = TimeSpan.Zero;
        }

        /// <summary>Each bone's transform at CurrentPosition, applied before its bind pose.</summary>
        public IList<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                UpdateBoneTransforms();
            }
        }

        public TimeSpan Length { get; private set; }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition = AvatarAnimation.Advance(currentPosition, elapsedAnimationTime, Length, loop);
        }

        private void UpdateBoneTransforms()
        {
            for (int i = 0; i < boneTransforms.Length; i++)
            {
                boneTransforms[i] = Matrix.Identity;
            }
            foreach (Keyframe keyframe in keyframes)
            {
                if (keyframe.Time > currentPosition)
                {
                    break;
                }
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }
        }
    }
}
