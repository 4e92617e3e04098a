/*
 * Holds the game's sound catalogue as static Audio objects, groups them into queues and contexts,
 * and defines category values that are passed to the audio manager with a sound. An instance also
 * rate-limits repeatable sounds. Init registers a tween per limited sound in a shared static
 * dictionary, Update advances those tweens every frame, and canPlay checks one and restarts it.
 * Init has to run before canPlay, which otherwise finds no entry for the sound.
 */
using System;
using System.Collections.Generic;
using com.dreamwagon.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy {
    public class AvatarGalaxyAudio {

        /// <summary>
        /// The categories are distinct powers of two (1, 2, 4, 8, 16), so each occupies its own
        /// bit; DesertShark passes Enemy when it plays Woosh.
        /// </summary>
        public const int Environment = 1;
        public const int Player = 2;
        public const int Menu = 4;
        public const int Music = 8;
        public const int Enemy = 16;

        public static readonly Audio MenuMove = new Audio("Audio\\Menu\\MenuMove", 500);
        public static readonly Audio MenuSelect = new Audio("Audio\\Menu\\MenuSelect", 500);
        public static readonly Audio PressStart = new Audio("Audio\\Menu\\PressStart", 1000);
        public static readonly Audio Accept = new Audio("Audio\\Menu\\Accept", 500);
        public static readonly Audio Beep = new Audio("Audio\\Menu\\Beep", 500);

        public static readonly Audio Woosh = new Audio("Audio\\whoosh", 500);
        public static readonly Audio Portal = new Audio("Audio\\PortalBroken", 500);
        
        public static readonly Audio Footstep1 = new Audio("Audio\\footstep1", 250);
        public static readonly Audio Footstep2 = new Audio("Audio\\footstep2", 250);
        public static readonly Audio Footstep3 = new Audio("Audio\\footstep3", 250);
        public static readonly Audio Footstep4 = new Audio("Audio\\footstep4", 250);
        public static readonly Audio MissingRelic = new Audio("Audio\\MissingRelic", 350);

        public static readonly Audio SilverCoin = new Audio("Audio\\Coin\\SilverCoin", 800);
        public static readonly Audio GoldCoin = new Audio("Audio\\Coin\\GoldCoin", 800);
        public static readonly Audio PlatinumCoin = new Audio("Audio\\Coin\\PlatinumCoin", 800);

        public static readonly Audio Ether0 = new Audio("Audio\\Ether0", 350);
        public static readonly Audio Ether1 = new Audio("Audio\\Ether1", 350);
        public static readonly Audio Ether2 = new Audio("Audio\\Ether2", 350);
        public static readonly Audio Ether3 = new Audio("Audio\\Ether3", 350);

        public static readonly Audio Hammer = new Audio("Audio\\hammer", 350);
        public static readonly Audio IceOrb = new Audio("Audio\\IceOrb", 1000);
        public static readonly Audio Fireball = new Audio("Audio\\Fireball", 1000);
        public static readonly Audio Target = new Audio("Audio\\Target", 500);
        public static readonly Audio Jump = new Audio("Audio\\Jump", 350);

        /// <summary>
        /// Static fields initialize in textual order, so these queues and the contexts below must
        /// stay below the Audio fields they reference, or they would receive nulls.
        /// </summary>
        public static readonly AudioQueue FootstepsQueue = new AudioQueue(Footstep1, Footstep2, Footstep3, Footstep4);
        public static readonly AudioQueue EtherQueue = new AudioQueue(Ether0, Ether1, Ether2, Ether3);

        //AUDIO CONTEXTS
        public static readonly AudioContext ContextMenu = new AudioContext(MenuMove, MenuSelect, PressStart, Beep, Accept);
        public static readonly AudioContext ContextPlayer = new AudioContext(Footstep1, Footstep2, Footstep3,
            Footstep4, AvatarGalaxyAudio.FootstepsQueue, 
            AvatarGalaxyAudio.SilverCoin, AvatarGalaxyAudio.GoldCoin, 
            AvatarGalaxyAudio.PlatinumCoin, AvatarGalaxyAudio.Portal,
            AvatarGalaxyAudio.Jump, AvatarGalaxyAudio.Hammer, 
            AvatarGalaxyAudio.IceOrb, AvatarGalaxyAudio.Fireball, 
            AvatarGalaxyAudio.Target, AvatarGalaxyAudio.MissingRelic);
        public static readonly AudioContext ContextEnemy = new AudioContext(Ether0, Ether1, Ether2, Ether3, AvatarGalaxyAudio.EtherQueue, Woosh);

        /// <summary>
        /// Keyed by the int value of a RepeatableSounds member. Because the dictionary is static,
        /// every instance shares it, and a second Init call on any instance throws when
        /// Dictionary.Add meets the duplicate key.
        /// </summary>
        private static Dictionary<int, Tween> repeatLimits = new Dictionary<int, Tween>();

        public void Init() {
            // Only footsteps (WalkingSound) are rate-limited: the tween runs 0 to 1 over 0.34, so canPlay
            // allows it once per completed run.
            repeatLimits.Add((int)RepeatableSounds.WalkingSound, new Tween(0, 1.0f, 0.34f));
        }

        /// <summary>
        /// canPlay only returns true after a tween has finished, so without this per-frame advance
        /// a limited sound stays blocked once canPlay has reset it.
        /// </summary>
        public void Update(GameTime gameTime) {
            foreach (Tween t in repeatLimits.Values) {
                t.Update(gameTime);
            }
        }

        /// <summary>
        /// Returns true at most once per completed tween run and restarts the tween when it does.
        /// For example, if footsteps are requested every frame, only the first request after each
        /// 0.34 run succeeds. A sound that Init never registered throws KeyNotFoundException.
        /// </summary>
        public bool canPlay(RepeatableSounds sound) {
            if (repeatLimits[(int)sound].IsComplete()) {
                repeatLimits[(int)sound].Reset();
                return true;
            } else {
                return false;
            }
        }

        public static void PlayThrowSound(PlayerEquipState equipState) {
            switch (equipState) {
                case (PlayerEquipState.Build):
                    break;
            }
        }
    }
}
