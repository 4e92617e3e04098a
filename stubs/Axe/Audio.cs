// Replacement for the Axe library's Audio, AudioQueue and AudioContext: the sounds the AudioManager loads and plays.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace com.obmefen.axe
{
    /// <summary>
    /// One sound effect, by content asset name, with the shortest time in milliseconds allowed
    /// between two starts of it.
    /// </summary>
    public class Audio
    {
        public Audio(string assetName, int minimumInterval)
        {
            AssetName = assetName;
            MinimumInterval = minimumInterval;
        }

        public string AssetName { get; private set; }

        public int MinimumInterval { get; private set; }

        internal SoundEffect Sound;

        /// <summary>AudioManager time of the last start, in milliseconds.</summary>
        internal double LastPlayed = double.NegativeInfinity;
    }

    /// <summary>Variants of one sound; GetAudio picks one at random.</summary>
    public class AudioQueue
    {
        private static readonly Random random = new Random();

        private Audio[] audios;

        public AudioQueue(params Audio[] audios)
        {
            this.audios = audios;
        }

        internal Audio[] Audios
        {
            get { return audios; }
        }

        public Audio GetAudio()
        {
            return audios[random.Next(audios.Length)];
        }
    }

    /// <summary>A group of sounds and queues that AudioManager.Load loads together.</summary>
    public class AudioContext
    {
        private List<Audio> audios = new List<Audio>();

        public AudioContext(params object[] audiosAndQueues)
        {
            foreach (object item in audiosAndQueues)
            {
                AudioQueue queue = item as AudioQueue;
                if (queue != null)
                {
                    audios.AddRange(queue.Audios);
                }
                else
                {
                    audios.Add((Audio)item);
                }
            }
        }

        internal List<Audio> Audios
        {
            get { return audios; }
        }
    }
}
