/*
 * Holds the game's non-player characters as a list, builds them in Init, then updates and draws
 * each one every frame. Update runs only during gameplay and clears the controlling player's
 * dialogAvailable flag when no NPC reports a dialog state other than NotAvailable. Draw renders
 * every NPC, then resets shared graphics device states.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace AvatarGalaxy
{
    public class NpcManager : List<Npc>
    {
        public void Init()
        {
            Npc newNpc = new Npc();
            newNpc.AvatarYaw = -1.57f;
            newNpc.Position = new Vector3(35f, 10f, 57f);
            newNpc.dialogStack = new DialogFrame[1];
            newNpc.dialogStack[0] = new DialogFrame("I Suppose there is nothing we can do now but sit back \nand wait for the end..");
            newNpc.Init(new AvatarDescription(AvatarGalaxy.JimmyDescription.getDescription()));
            Add(newNpc);

            Add(new Becky());
            Add(new Jean());
            Add(new Queen());
            Add(new Scientist());
            Add(new Riley());
            Add(new Paul());
            Add(new Ariana());

            // Laptop is initialised here with no arguments; the other subclasses are added without
            // an Init call.
            Npc laptop = new Laptop();
            laptop.Init();
            Add(laptop);

        }

        public void Update(GameTime gameTime)
        {
            if (GalaxyGame.getInstance().gameManager.gameState != GameState.GamePlay)
                return;
            
            bool npcdialog = false;
            // The loop never stops early, so every NPC is updated even after one reports dialog.
            for(int x = 0; x< Count; x++)
            {
                DialogState dstate = this[x].Update(gameTime, true);
                if (dstate != DialogState.NotAvailable)
                    npcdialog = true;
            }
            // This method only clears the flag; it leaves it unchanged when any NPC has dialog.
            if(!npcdialog)
                GalaxyGame.getInstance().controllingPlayer.dialogAvailable = false;
        }

        public void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {

            for (int x = 0; x < Count; x++)
            {
                this[x].Draw(gameTime, view, projection);
            }
            // These resets let later drawing start from known states, whatever the NPC draws
            // changed.
            GalaxyGame.getInstance().GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.Opaque;
            GalaxyGame.getInstance().GraphicsDevice.DepthStencilState = DepthStencilState.Default;  
        }
    }
}
