// Replacement for the custom avatar animation content: a named clip of bone keyframes,
// read as content through MonoGame's reflective reader.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AvatarAnimationCore
{
    public class CustomAvatarAnimationData
    {
        public string Name;
        public TimeSpan Length;
        public List<Keyframe> Keyframes;
        public List<ExpressionKeyframe> ExpressionKeyframes;
    }

    /// <summary>The transform of one bone, relative to its parent, from Time on.</summary>
    public class Keyframe
    {
        public int Bone;
        public TimeSpan Time;
        public Matrix Transform;
    }

    /// <summary>A facial expression (an index into the avatar's expressions) from Time on.</summary>
    public class ExpressionKeyframe
    {
        public TimeSpan Time;
        public int Expression;
    }
}
