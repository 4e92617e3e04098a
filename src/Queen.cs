/*
 * The Queen is an NPC who, about once a second, swaps her single dialog line for one picked at
 * random from five. Elapsed frame time builds up in a counter, and the line is not replaced while
 * the controlling player is in dialog.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



using com.obmefen.axe;

namespace AvatarGalaxy
{
    public class Queen : Npc
    {
        public float RANDOM_CHANGE_TIME = 1000;
        public float randomChangeCounter = 0;

        public Queen()
        {
            dialogStack = new DialogFrame[1];
            AvatarYaw = 0.87f;
            Init(new AvatarDescription(QueenDescription.getDescription()));
            name = "Queen";
            Position = new Vector3(75,13,102);
        }

        /// <summary>
        /// Static, so every Queen draws from one generator; Next(5) returns 0 to 4.
        /// </summary>
        private static Random rnd = new Random();
        private DialogFrame[] randomDialogs = new DialogFrame[] { 
            new DialogFrame("You must be the chauffeur? Are we off to the ball then?"), 
            new DialogFrame("What a delightful show!"), 
            new DialogFrame("I didn't know the castle was having an addition put on."), 
            new DialogFrame("Is it time for cake?"),
            new DialogFrame("You do know how I like a good show jimmy!")
        };
    
        public override DialogState Update(GameTime gameTime, bool canTalk)
        {
            // With 16 ms frames the counter passes 1000 on the 63rd frame (1008). The reset to 0
            // drops the 8 ms overshoot.
            randomChangeCounter += gameTime.ElapsedGameTime.Milliseconds;

            if (randomChangeCounter > RANDOM_CHANGE_TIME)
            {
                randomChangeCounter = 0;
                // The counter resets even when the swap is skipped, so the next change waits a
                // full period after the dialog.
                if ( ! GalaxyGame.getInstance().controllingPlayer.inDialog )
                    dialogStack[0] = randomDialogs[rnd.Next(randomDialogs.Length)];
            }

            return base.Update(gameTime, canTalk);
        }
    }
}
