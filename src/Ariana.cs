/*
 * An NPC whose one dialog line depends on hammer progress. The constructor sizes the dialog stack
 * to a single slot and places a randomly generated female avatar at a fixed spot. Each Update
 * rewrites slot 0 before handing off to the base Npc update.
 */
using TechCraftEngine.WorldEngine;
using com.dreamwagon.axe;
 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    public class Ariana : Npc
    {

        DialogFrame beforeHammerFoundDialog = new DialogFrame(
            "Look at all the treasure over there! Mmm treasure...\n");

        DialogFrame afterHammerFoundDialog = new DialogFrame(
            "Hey mister, can you build me a bridge to the treasure?\n");
        

        public Ariana() 
        {
            // There is only one slot, and Update always writes index 0.
            dialogStack = new DialogFrame[1];
            AvatarYaw = 2.77f;

            Init(AvatarDescription.CreateRandom(AvatarBodyType.Female));
            name = "Ariana";
            this.Position = new Vector3(42, 10, 86);
        }

        /// <summary>
        /// The hammer flag is read on every call, so the line switches as soon as the flag is set,
        /// with no separate event.
        /// </summary>
        public override DialogState Update(GameTime gameTime, bool inTreasureRoom)
        {
            if (GalaxyGame.getInstance().progressData.acquiredHammer == true)
            {
                dialogStack[0] = afterHammerFoundDialog;
            }
            else
            {
                dialogStack[0] = beforeHammerFoundDialog;
            }

            return base.Update(gameTime, inTreasureRoom);
        }
    }
}
