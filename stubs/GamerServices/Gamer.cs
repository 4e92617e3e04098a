// Stand-in for XNA's GamerServices Gamer: a gamertag, a tag and a profile that is had at once.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        private GamerProfile profile;

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag { get; private set; }

        public object Tag { get; set; }

        /// <summary>The gamers signed in on this machine: the one profile, on PlayerIndex.One.</summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return SignedInGamerCollection.Instance; }
        }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object state)
        {
            if (profile == null)
            {
                profile = new GamerProfile(Gamertag);
            }
            return CompletedAsyncResult.Complete(profile, callback, state);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return CompletedAsyncResult.End<GamerProfile>(result);
        }

        public override string ToString()
        {
            return Gamertag;
        }
    }
}
