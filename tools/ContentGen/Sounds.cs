// Stand-in for the game's music and sound effects: quiet sine tones as 16-bit mono 22050 Hz PCM SoundEffects.
using System;

static class Sounds
{
    const int SampleRate = 22050;

    public static void Write(string contentDir)
    {
        // Music: an 8-note phrase of half-second notes (4 s) that loops; each track on its own notes.
        Music(contentDir, "Audio/Music/HiddenTemple", 220, new[] { 0, 3, 7, 10, 7, 3, 0, -5 });
        Music(contentDir, "Audio/Music/Esterwinds", 262, new[] { 0, 4, 7, 12, 7, 4, 2, -1 });
        Music(contentDir, "Audio/Music/Bundtling", 196, new[] { 0, 2, 4, 7, 9, 7, 4, 2 });
        Music(contentDir, "Audio/Music/SpectralManor", 185, new[] { 0, 1, 5, 6, 5, 1, 0, -6 });
        Music(contentDir, "Audio/Music/DistantLands", 247, new[] { 0, 5, 7, 12, 10, 7, 5, 3 });
        Music(contentDir, "Audio/Music/SuperKukicha", 294, new[] { 0, 7, 4, 9, 5, 12, 7, 4 });
        Music(contentDir, "Audio/Music/Victory", 262, new[] { 0, 4, 7, 12 });

        // Sounds: short tones, each at its own pitch (a few glide).
        Sound(contentDir, "Audio/Menu/MenuMove", 880, 880, 0.08);
        Sound(contentDir, "Audio/Menu/MenuSelect", 1175, 1175, 0.12);
        Sound(contentDir, "Audio/Menu/PressStart", 660, 1320, 0.3);
        Sound(contentDir, "Audio/Menu/Accept", 784, 1568, 0.25);
        Sound(contentDir, "Audio/Menu/Beep", 1568, 1568, 0.1);
        Sound(contentDir, "Audio/whoosh", 600, 200, 0.3);
        Sound(contentDir, "Audio/Ether0", 523, 392, 0.25);
        Sound(contentDir, "Audio/Ether1", 587, 440, 0.25);
        Sound(contentDir, "Audio/Ether2", 659, 494, 0.25);
        Sound(contentDir, "Audio/Ether3", 698, 523, 0.25);
        Sound(contentDir, "Audio/PortalBroken", 300, 150, 0.3);
        Sound(contentDir, "Audio/footstep1", 110, 110, 0.08);
        Sound(contentDir, "Audio/footstep2", 123, 123, 0.08);
        Sound(contentDir, "Audio/footstep3", 131, 131, 0.08);
        Sound(contentDir, "Audio/footstep4", 147, 147, 0.08);
        Sound(contentDir, "Audio/MissingRelic", 233, 233, 0.2);
        Sound(contentDir, "Audio/Coin/SilverCoin", 1319, 1319, 0.15);
        Sound(contentDir, "Audio/Coin/GoldCoin", 1480, 1480, 0.15);
        Sound(contentDir, "Audio/Coin/PlatinumCoin", 1760, 1760, 0.15);
        Sound(contentDir, "Audio/hammer", 196, 165, 0.12);
        Sound(contentDir, "Audio/IceOrb", 1047, 2093, 0.25);
        Sound(contentDir, "Audio/Fireball", 349, 175, 0.25);
        Sound(contentDir, "Audio/Target", 988, 988, 0.1);
        Sound(contentDir, "Audio/Jump", 330, 660, 0.15);
    }

    static void Music(string contentDir, string name, double root, int[] semitones)
    {
        int noteLength = SampleRate / 2;
        var samples = new short[noteLength * semitones.Length];
        for (int n = 0; n < semitones.Length; n++)
        {
            double frequency = root * Math.Pow(2, semitones[n] / 12.0);
            for (int i = 0; i < noteLength; i++)
            {
                // Each note rises and falls to silence, so the phrase loops without a click.
                double envelope = Math.Sin(Math.PI * i / noteLength);
                samples[n * noteLength + i] = (short)(3000 * envelope * Math.Sin(2 * Math.PI * frequency * i / SampleRate));
            }
        }
        Write(contentDir, name, samples);
    }

    /// <summary>A tone gliding from one frequency to another, fading out over its length.</summary>
    static void Sound(string contentDir, string name, double from, double to, double seconds)
    {
        var samples = new short[(int)(SampleRate * seconds)];
        double phase = 0;
        for (int i = 0; i < samples.Length; i++)
        {
            double t = (double)i / samples.Length;
            phase += 2 * Math.PI * (from + (to - from) * t) / SampleRate;
            double envelope = Math.Min(1, i / 100.0) * (1 - t);
            samples[i] = (short)(6000 * envelope * Math.Sin(phase));
        }
        Write(contentDir, name, samples);
    }

    static void Write(string contentDir, string name, short[] samples)
    {
        Xnb.Write(contentDir, name, new[] { "Microsoft.Xna.Framework.Content.SoundEffectReader" }, w =>
        {
            // WAVEFORMATEX: PCM, 1 channel, rate, bytes a second, block align, bits a sample, no extra bytes.
            w.Write(18);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(SampleRate);
            w.Write(SampleRate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write((short)0);
            w.Write(samples.Length * 2);
            foreach (short sample in samples)
            {
                w.Write(sample);
            }
            // Loop start and length (in samples) and the duration in milliseconds.
            w.Write(0);
            w.Write(samples.Length);
            w.Write(samples.Length * 1000 / SampleRate);
        });
    }
}
