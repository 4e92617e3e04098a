/*
 * Jean is an NPC standing at a fixed spot whose avatar is built from BeckyDescription, and whose
 * single line of dialog depends on story progress. On each Update, one of two prebuilt frames is
 * placed into the one-slot dialog stack, chosen by the game's acquiredHammer flag, and then the
 * base Npc update runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



namespace AvatarGalaxy
{
    public class Jean : Npc
    {
        private DialogFrame beforeHammerFoundDialog = new DialogFrame("My sister Becky was near the house when it happened...\nPlease help me find her?! \n");
        private DialogFrame afterHammerFoundDialog = new DialogFrame("Becky is down in the cave? Why thank you! Thank you!!!\n");

        public Jean()
        {
            dialogStack = new DialogFrame[1];
            AvatarYaw = 1.67f;
            Init(new AvatarDescription(BeckyDescription.getDescription()));
            name = "Jean";
            Position = new Vector3(23,10,15);
        }

        public override DialogState Update(GameTime gameTime, bool canTalk)
        {
            // The flag is read again every frame, so the line switches as soon as the hammer is
            // acquired, and it would switch back if the flag were cleared.
            if (GalaxyGame.getInstance().progressData.acquiredHammer)
            {
                dialogStack[0] = afterHammerFoundDialog;
            }
            else 
            { 
                dialogStack[0] = beforeHammerFoundDialog;
            }
            return base.Update(gameTime, canTalk);
        }

    }
}
