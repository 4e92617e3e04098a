// Stand-in for XNA's AvatarDescription: a 1021-byte description; byte 0 holds the body type
// (bit 0 set: female) and the other bytes pick the stand-in figure's colours.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarBodyType
    {
        Female,
        Male
    }

    public class AvatarDescription
    {
        private const int DescriptionLength = 1021;

        private static readonly Random random = new Random();

        public AvatarDescription(byte[] data)
        {
            Description = data;
        }

        public byte[] Description { get; private set; }

        /// <summary>True for a description that holds bytes.</summary>
        public bool IsValid
        {
            // Any non-empty array counts as valid here, whatever its length or contents, whereas
            // XNA also checks that the bytes form a valid avatar description.
            get { return Description != null && Description.Length > 0; }
        }

        /// <summary>
        /// Internal here, whereas XNA exposes BodyType publicly.
        /// </summary>
        internal AvatarBodyType BodyType
        {
            get { return IsValid && (Description[0] & 1) == 1 ? AvatarBodyType.Female : AvatarBodyType.Male; }
        }

        public static AvatarDescription CreateRandom()
        {
            lock (random)
            {
                return Create(random, random.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male);
            }
        }

        public static AvatarDescription CreateRandom(AvatarBodyType bodyType)
        {
            lock (random)
            {
                return Create(random, bodyType);
            }
        }

        /// <summary>Completes at once with the gamer's avatar: the same description for the same gamertag.</summary>
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            int seed = 17;
            foreach (char c in gamer.Gamertag)
            {
                seed = seed * 31 + c;
            }
            Random gamerRandom = new Random(seed);
            AvatarBodyType bodyType = gamerRandom.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male;
            return CompletedAsyncResult.Complete(Create(gamerRandom, bodyType), callback, state);
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return CompletedAsyncResult.End<AvatarDescription>(result);
        }

        private static AvatarDescription Create(Random source, AvatarBodyType bodyType)
        {
            byte[] data = new byte[DescriptionLength];
            source.NextBytes(data);
            data[0] = (byte)(bodyType == AvatarBodyType.Female ? 1 : 0);
            return new AvatarDescription(data);
        }
    }
}
