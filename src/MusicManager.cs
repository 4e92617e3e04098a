/*
 * Plays looping background tracks and the one-shot relic victory jingle. LoadContent must run
 * first, because it creates the sound instances and sets CurrentMusicInstance. ChangeMusic only
 * arms a fade-out and fade-in and records the next song. Update, called each frame, advances the
 * tweens, swaps the playing instance once the fade-out ends, and pushes the shared static volume
 * onto the current instance. PlayRelicAcquired interrupts the current track for the victory
 * jingle, and Update fades that track back in after a 4.4-second delay.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using com.obmefen.axe;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarGalaxy
{
	public class MusicManager
	{
        /// <summary>
        /// AdjustVolume cycles Step through 0 to STEP_MAX, so the volume ranges from 0 to 0.05 × 10
        /// = 0.5.
        /// </summary>
        public static int STEP_MAX = 10;
        public static float MUSIC_VOLUME_SCALAR = .05f;
        /// <summary>
        /// Shared with every caller and rewritten by the fades. The starting 0.4 equals Step 8 ×
        /// 0.05.
        /// </summary>
        public static float musicVolume = .4f;

        public SongType currentSong = SongType.Intro;
        public SongType nextSong = SongType.Intro;
        public int Step = 8;

        public Tween musicFadeOutTween = new Tween(0f, 1f, 2f, new Function(Function.In));//2 seconds fadeout
        public Tween musicFadeInTween = new Tween(0f, 1f, 2f, new Function(Function.Out));//2 seconds fadein
        public SongState songState = SongState.Playing;
        /// <summary>
        /// Holds back the return to the level track after the victory jingle starts.
        /// </summary>
        private Tween RelicAcquiredDelayTween = new Tween(0f, 1f, 4.4f);
        private bool playingVictory = false;


        public MusicManager()
        {
            // Marked complete so that Update sees no delay or fade running until PlayRelicAcquired
            // or ChangeMusic resets them.
            RelicAcquiredDelayTween.MakeComplete();

            musicFadeOutTween.MakeComplete();
            musicFadeInTween.MakeComplete();
        }

		/// <summary>
		/// Keyed by the SongType value. Dictionary.Add throws on a key that already exists, so
		/// LoadContent can only fill it once per process.
		/// </summary>
		public static Dictionary<int, SoundEffectInstance> Music = new Dictionary<int, SoundEffectInstance>();

		public void LoadContent(ContentManager content)
		{
            SoundEffectInstance HiddenTemple = content.Load<SoundEffect>("Audio\\Music\\HiddenTemple").CreateInstance();
            HiddenTemple.IsLooped = true;

            SoundEffectInstance EsterWinds = content.Load<SoundEffect>("Audio\\Music\\Esterwinds").CreateInstance();
            EsterWinds.IsLooped = true;

            SoundEffectInstance Bundtling = content.Load<SoundEffect>("Audio\\Music\\Bundtling").CreateInstance();
            Bundtling.IsLooped = true;

            SoundEffectInstance SpectralManor = content.Load<SoundEffect>("Audio\\Music\\SpectralManor").CreateInstance();
            SpectralManor.IsLooped = true;

			SoundEffectInstance DistantLands = content.Load<SoundEffect>("Audio\\Music\\DistantLands").CreateInstance();
			DistantLands.IsLooped = true;

            SoundEffectInstance SuperKukicha = content.Load<SoundEffect>("Audio\\Music\\SuperKukicha").CreateInstance();
            SuperKukicha.IsLooped = true;

            SoundEffectInstance VictoryMusic = content.Load<SoundEffect>("Audio\\Music\\Victory").CreateInstance();
            // The victory jingle is the only track that does not loop, so it plays once.
            VictoryMusic.IsLooped = false;

            // The intro track becomes the current instance. Nothing plays until Play is called.
            CurrentMusicInstance = HiddenTemple;
            CurrentMusicInstance.Volume = musicVolume;
            CurrentMusicInstance.IsLooped = true;

            Music.Add((int)SongType.Intro, HiddenTemple);
            Music.Add((int)SongType.Home, EsterWinds);
            Music.Add((int)SongType.Cronus, Bundtling);
            Music.Add((int)SongType.Nusku, SpectralManor);
            Music.Add((int)SongType.Antum, DistantLands);
            Music.Add((int)SongType.GameOver, SuperKukicha);
            Music.Add((int)SongType.RelicAquired, VictoryMusic);

            currentSong = SongType.Intro;
		}

        public void AdjustVolume()
        {
           // Example: Step 10 becomes 11, which is past STEP_MAX, so it wraps to 0 and the volume
           // becomes 0. Step 3 becomes 4, giving 0.2. The new value reaches the sound on the next
           // Update.
           Step += 1;
           if (Step > MusicManager.STEP_MAX)
           {
              Step = 0;
           }
          MusicManager.musicVolume = MusicManager.MUSIC_VOLUME_SCALAR*Step;
        }


		/// <summary>
		/// Null until LoadContent runs, so Stop, Play, Pause, Resume and Update all depend on
		/// LoadContent having been called.
		/// </summary>
		public  static SoundEffectInstance CurrentMusicInstance;

		public void Stop()
		{
            CurrentMusicInstance.Stop();
		}
	
		public void Play()
		{
            CurrentMusicInstance.Play();
		}

		public void Pause()
		{
            CurrentMusicInstance.Pause();
		}

		public void Resume()
		{
			CurrentMusicInstance.Resume();
		}
	
		public void StopAll()
		{
		}

        public void ChangeMusic(SongType songType)
        {
            // Asking for the song that is already current does nothing, so repeated calls do not
            // restart the fade.
            if (songType != currentSong)
            {
                // The fade-out starts from the present volume and the fade-in returns to that same
                // volume. With volume 0.4, it goes 0.4 → 0 → 0.4.
                musicFadeOutTween.Start = musicVolume;
                musicFadeOutTween.End = 0f;
                musicFadeOutTween.Reset();

                musicFadeInTween.Start = 0f;
                musicFadeInTween.End = MusicManager.musicVolume;
                musicFadeInTween.Reset();

                // Update picks up the FadeOut state and performs the actual track swap.
                songState = SongState.FadeOut;
                nextSong = songType;
            }
        }

        public void PlayRelicAcquired()
        {

            // Stopping the current instance means it restarts from the beginning when Update later
            // calls Play.
            Stop();

            playingVictory = true;
            //play music after
            Music[(int)SongType.RelicAquired].Play();

            // Restarting the delay tween makes Update skip its fade handling of the victory state
            // until the delay finishes.
            RelicAcquiredDelayTween.Reset();
        }

        public void Update(GameTime gameTime)
        {
            // While the delay runs, only the delay tween advances in this block.
            if (!RelicAcquiredDelayTween.IsComplete())
            {
                RelicAcquiredDelayTween.Update(gameTime);
            }
            else
            {
                if (playingVictory)
                {
                    // Clearing the flag first means this fade-in runs once per relic jingle.
                    playingVictory = false;
                    //if playing victory swap over to real music
                    musicFadeInTween.Start = 0f;
                    musicFadeInTween.End = MusicManager.musicVolume;
                    musicFadeInTween.Reset();
                    songState = SongState.FadeIn;

                    // Replays CurrentMusicInstance, which was stopped in PlayRelicAcquired and was
                    // not changed by the jingle.
                    this.Play();
                }
            }

            // The fade-out tween advances every frame. Once it finishes, the block below handles
            // the swap and the fade-in.
            musicFadeOutTween.Update(gameTime);
            if (musicFadeOutTween.IsComplete() && songState != SongState.Playing )
            {
                // currentSong is updated here, so the swap happens on the first frame after the
                // fade-out and not again.
                if (currentSong != nextSong)
                {
                    currentSong = nextSong;
                    Stop();
                    CurrentMusicInstance = Music[(int)nextSong];
                    Play();
                }
                songState = SongState.FadeIn;
                // The fade-in only advances inside this block, so it cannot start before the
                // fade-out has finished.
                musicFadeInTween.Update(gameTime);
                if (musicFadeInTween.IsComplete())
                {
                    songState = SongState.Playing;
                }

            }

            // When Playing, the volume is left at whatever value the last fade or AdjustVolume
            // set.
            if (songState == SongState.FadeOut)
            {
                MusicManager.musicVolume = musicFadeOutTween.Value;
            }
            else if (songState == SongState.FadeIn)
            {
                MusicManager.musicVolume = musicFadeInTween.Value;
            }

            // Applied every frame, so changes to musicVolume reach the sound even when no fade is
            // running.
            CurrentMusicInstance.Volume = MusicManager.musicVolume;
        }

	}
}
