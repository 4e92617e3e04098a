// Replacement for the Axe library's AudioManager: loads sound effects through the game's content manager and plays them.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace com.obmefen.axe
{
    /// <summary>
    /// Created once with the game, whose ContentManager the static Load uses. Update advances the
    /// clock that keeps each Audio from starting again within its minimum interval.
    /// </summary>
    public class AudioManager
    {
        private static ContentManager content;
        private static double now;

        public AudioManager(Game game)
        {
            content = game.Content;
        }

        public static void Load(AudioContext context)
        {
            foreach (Audio audio in context.Audios)
            {
                audio.Sound = content.Load<SoundEffect>(audio.AssetName);
            }
        }

        public static void Play(Audio audio)
        {
            if (now - audio.LastPlayed < audio.MinimumInterval)
            {
                return;
            }
            audio.LastPlayed = now;
            audio.Sound.Play();
        }

        /// <summary>
        /// The context is the AvatarGalaxyAudio flag of the group the sound belongs to (Player,
        /// Menu, Enemy). The game never silences a group, so it does not change how the sound plays.
        /// </summary>
        public static void Play(Audio audio, int context)
        {
            Play(audio);
        }

        public void Update(GameTime gameTime)
        {
            now += gameTime.ElapsedGameTime.TotalMilliseconds;
        }
    }
}
