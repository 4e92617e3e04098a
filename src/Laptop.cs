/*
 * An in-world laptop that the player walks up to and uses as a galaxy travel terminal. Update
 * tracks whether the player's collision box overlaps the laptop's dialog box. It moves the dialog
 * between NotAvailable, Available and Active on fresh A presses. While Active, up and down cycle
 * the selected planet, and in trial mode Y leads to the marketplace. The selected planet picks an
 * entry from the parallel static arrays of prompts and colours. A shared ping-pong tween makes the
 * cursor, the selected prompt and the selected marker pulse. Draw renders the model and, once the
 * menu camera's horizontal transition finishes, a full-screen terminal.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    public class Laptop : Npc
    {
        /// <summary>
        /// Uniform scale applied first in the world matrix, shrinking the model to one hundredth of
        /// its size.
        /// </summary>
        float Scale = 0.01f;

        public static Vector2 LAPTOP_WELCOME_POS = new Vector2(100, 100);
        public static String LAPTOP_WELCOME_MESSAGE = "Avatar Galactic Transport System v.11.04";

        public static Vector2 LAPTOP_MESSAGE1_POS = new Vector2(100, 160);
        public static String LAPTOP_COMMAND_MESSAGE1 = "Use left stick or direction pad to change destination";

        public static Vector2 LAPTOP_MESSAGE2_POS = new Vector2(100, 200);
        public static String LAPTOP_COMMAND_MESSAGE2 = "Press A button when ready";

        public static Vector2 LAPTOP_DEMO_POS = new Vector2(100, 240);
        public static String LAPTOP_COMMAND_MESSAGE_DEMO = "Galaxy Transport Disabled in Demo - Press 'Y' for to upgrade to full version";

        /// <summary>
        /// Appended to the player's gamer tag by setShellName to form the prompt text at
        /// LAPTOP_PROMPT_POS.
        /// </summary>
        public static String AT_LAPTOP = "@laptop:~$";

        public static Vector2 LAPTOP_PROMPT_POS = new Vector2(100, 520);
        /// <summary>
        /// Only X is recomputed each frame in DrawGalaxyMenu. Y stays at 520, the same row as the
        /// shell prompt.
        /// </summary>
        public Vector2 cursorPosition = new Vector2(0, 520);
        public Vector2 planetPromptPosition = new Vector2(0, 520);
        
        
        Color cursorColor = new Color(255, 255, 255, 255);
        /// <summary>
        /// Its Value is copied into the alpha of the cursor and of the selected planet's colours
        /// each update. Update resets it whenever it completes, so the pulse repeats indefinitely.
        /// </summary>
        Tween cursorTween = new Tween(17, 255, 0.90f, new Function(Function.PingPong));

        public static Vector2 CronusPosition = new Vector2(320, 380);
        public static Vector2 NuskuPosition = new Vector2(620, 380);
        public static Vector2 AntumPosition = new Vector2(920, 380);
        PlanetType selectedPlanet = PlanetType.Cronus;

        /// <summary>
        /// Indexed by the byte value of PlanetType, like PlanetPrompts and PlanetPromptColors. All
        /// three arrays have four entries that must line up with the enum order that Update cycles
        /// through.
        /// </summary>
        public static Color[] PlanetSelectColors = new Color[] { 
            new Color(255, 255, 255, 255), 
            new Color(255, 255, 255, 255), 
            new Color(255, 255, 255, 255), 
            new Color(255, 255, 255, 255) };
        public static String[] PlanetPrompts = new String[]{
            " Exit",
            "   cronus - a cold and barren world",
            "   nusku - an absurd world with strange creatures",
            "   antum - a vast desert wasteland"};

        public static Color[] PlanetPromptColors = new Color[]{
            Color.White,
            new Color(0, 168, 255),
            Color.Red,
            new Color(255, 222, 0)
        };

        /// <summary>
        /// Recomputed every update as the centre of the Cronus marker texture. The same origin is
        /// used for the Nusku and Antum markers too.
        /// </summary>
        public static Vector2 MarkerOrigin = new Vector2();

        /// <summary>
        /// Set by setShellName and measured and drawn every frame the menu is shown.
        /// </summary>
        public static String laptopShell;
        bool isDemo;

        public Laptop() : base(false)
        {
            NAME_OFFSET = new Vector3(0.1f, 1.1f, 0);
            name = "Laptop";
            this.Position = new Vector3(52.9f, 25f, 47.18f);

            // The dialog trigger volume is kept relative to the laptop. Each face of the reference
            // bound is shifted by the matching axis of Position: l and r by X, n and f by Z, t and
            // b by Y. This gives the world-space box that the player's collision box is tested
            // against.
            this.dialogBoxRef = new Bound3f(-1.2f, 1.6f, 1.2f, 0f, -1.2f, 1.2f);
            this.dialogBox.l = dialogBoxRef.l + this.Position.X;
            this.dialogBox.r = dialogBoxRef.r + this.Position.X;
            this.dialogBox.n = dialogBoxRef.n + this.Position.Z;
            this.dialogBox.f = dialogBoxRef.f + this.Position.Z;
            this.dialogBox.t = dialogBoxRef.t + this.Position.Y;
            this.dialogBox.b = dialogBoxRef.b + this.Position.Y;
        }

        public static void setShellName(String gamerTag)
        {
            Laptop.laptopShell = gamerTag + AT_LAPTOP;
        }

        public override DialogState Update(GameTime gameTime, bool dummyVar)
        {

            // Integer division before assignment, so an odd width such as 101 gives an origin X of
            // 50.
            MarkerOrigin.X = AssetLibrary.CronusMarker.Width / 2;
            MarkerOrigin.Y = AssetLibrary.CronusMarker.Height / 2;

            // Keeping the previous state lets the A check below react only on the frame the button
            // goes down, not on every frame it is held.
            lastGamePadState = currentGamePadState;
            currentGamePadState = GamePad.GetState(InputManager.controllingPlayer);

            Player player = GalaxyGame.getInstance().controllingPlayer;

            // Entering the box promotes NotAvailable to Available. Leaving only demotes Available,
            // so an Active dialog stays open even if the player is no longer in the box.
            if (player.collisionBox.intersects(this.dialogBox))
            {
                player.dialogAvailable = true;
                if (this.dialogState == DialogState.NotAvailable)
                {
                    this.dialogState = DialogState.Available;
                }
            }
            else if (this.dialogState == DialogState.Available)
            {
                this.dialogState = DialogState.NotAvailable;
            }

            aButtonTween.Update(gameTime);
            if (aButtonTween.IsComplete())
            {
                aButtonTween.Reset();
            }

            if (this.dialogState != DialogState.NotAvailable)
            {
                if (currentGamePadState.Buttons.A == ButtonState.Pressed && (lastGamePadState.Buttons.A != ButtonState.Pressed))
                {
                    // The first fresh A press opens the terminal and records that the laptop was
                    // found. A later press while Active is handled as a menu choice.
                    if (this.dialogState == DialogState.Available)
                    {
                        GalaxyGame.getInstance().progressData.foundLaptop = true;

                        this.dialogState = DialogState.Active;
                        StartDialog();
                    }
                    else if (this.dialogState == DialogState.Active)
                    {
                        this.HandleDialogAPress();
                    }
                }

                if (this.dialogState == DialogState.Active)
                {
                    if (InputManager.IsGamePadDPadUpTriggered() || InputManager.IsGamePadLeftStickUpTriggered())
                    {
                        AudioManager.Play(AvatarGalaxyAudio.Beep, AvatarGalaxyAudio.Menu);
                        // Up steps the enum forward and wraps Antum back to HomeWorld. Down,
                        // below, steps backward and wraps HomeWorld to Antum, so the selection
                        // cycles through all four entries.
                        selectedPlanet = selectedPlanet == PlanetType.Antum ? PlanetType.HomeWorld : (PlanetType)((byte)selectedPlanet + 1);
                    }
                    else if (InputManager.IsGamePadDPadDownTriggered() || InputManager.IsGamePadLeftStickDownTriggered())
                    {
                        AudioManager.Play(AvatarGalaxyAudio.Beep, AvatarGalaxyAudio.Menu);
                        selectedPlanet = selectedPlanet == PlanetType.HomeWorld ? PlanetType.Antum : (PlanetType)((byte)selectedPlanet - 1);
                    }
 
                }


                // Y only acts in trial mode, and the dialog is closed first either way. A player
                // who can buy sees the marketplace. Otherwise the game pauses and the no-rights
                // screen is pushed.
                if (InputManager.IsGamePadYTriggered() && isDemo)
                {
                    this.EndDialog();

                    PlayerIndex pi = GalaxyGame.getInstance().controllingPlayer.playerIndex;
                    if (pi.CanBuyGame())
                    {
                        Guide.ShowMarketplace(pi);
                        GalaxyGame.getInstance().gameManager.ResetInputDelay();
                    }
                    else
                    {
                        GalaxyGame.getInstance().mainMenuScreen.pauseMenuScreen.Reset();
                        GalaxyGame.getInstance().Pause();
                        GalaxyGame.getInstance().screenManager.AddScreen(ScreenConstants.screenMap[Screens.DemoNoRightsToBuy]);
                    }

                }
            }

            // The cursor tween and colour pulse are updated even when no dialog is open, so the
            // blink stays in phase whenever the menu opens.
            cursorTween.Update(gameTime);
            if (cursorTween.IsComplete())
            {
                cursorTween.Reset();
            }
            
            // Every alpha is first restored to fully opaque so a previously selected planet stops
            // pulsing. The loop bound relies on both colour arrays having the same length.
            for(int i = 0; i < PlanetSelectColors.Length; i++){
                PlanetSelectColors[i].A = 255;
                PlanetPromptColors[i].A = 255;
            }

            cursorColor.A = (byte)cursorTween.Value;
            // Only the current selection takes the tween's value, making it the single pulsing
            // prompt and marker.
            PlanetSelectColors[(byte)selectedPlanet].A = (byte)cursorTween.Value;
            PlanetPromptColors[(byte)selectedPlanet].A = (byte)cursorTween.Value;
            
            
            return this.dialogState;
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {

            // The model is scaled, turned half a turn about Y and then moved to Position; the
            // order matters because translation must come last.
            Matrix worldMatrix = Matrix.CreateScale(Scale) * Matrix.CreateRotationY((float)Math.PI) * Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);

            foreach (ModelMesh mesh in AssetLibrary.Laptop.Meshes)
            {

                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = worldMatrix;
                    effect.View = view;
                    effect.Projection = projection;

                }
                mesh.Draw();
            }

            if (this.dialogState == DialogState.Available)
            {
                DrawDialogPrompt(view, projection);
            }
            if (this.dialogState == DialogState.Active)
            {
                DrawGalaxyMenu(view, projection);
            }

            if (GalaxyGame.DEBUG_MODE)
            {
                DrawDebug(view, projection);
            }

        }

        public void DrawGalaxyMenu(Matrix view, Matrix projection)
        {
            SpriteBatch spriteBatch = GalaxyGame.getInstance().screenManager.SpriteBatch;

            GalaxyMenuCamera gmc = GalaxyGame.getInstance().gameManager.cameraManager.menuCamera;
            // The terminal stays hidden while the menu camera is still sliding, and appears only
            // once its horizontal tween is done.
            if (gmc.transitionTweenX.IsComplete())
            {
                // The cursor sits after the shell name and the selected prompt, with 5 pixels of
                // padding after each. For example, a shell measuring 200 and a prompt measuring
                // 300 give a cursor X of 205 + 305 + 100 = 610. The prompt itself is drawn at 205
                // + 100 = 305.
                float shellNameLength = Fonts.Unifont18Font.MeasureString(laptopShell).X + 5;
                float promptLength = Fonts.Unifont18Font.MeasureString(PlanetPrompts[(byte)selectedPlanet]).X + 5;
                cursorPosition.X = shellNameLength + promptLength + LAPTOP_PROMPT_POS.X;

                planetPromptPosition.X = shellNameLength + LAPTOP_PROMPT_POS.X;

                // Non-premultiplied blending lets the tween-driven alpha values fade the cursor,
                // prompt and marker directly.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                spriteBatch.Draw(AssetLibrary.LaptopScreen, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Fonts.Unifont18Font, LAPTOP_WELCOME_MESSAGE, LAPTOP_WELCOME_POS, Color.White);
                spriteBatch.DrawString(Fonts.Unifont18Font, LAPTOP_COMMAND_MESSAGE1, LAPTOP_MESSAGE1_POS, Color.White);
                spriteBatch.DrawString(Fonts.Unifont18Font, LAPTOP_COMMAND_MESSAGE2, LAPTOP_MESSAGE2_POS, Color.White);

                spriteBatch.DrawString(Fonts.Unifont18Font, "_", cursorPosition, cursorColor);
                spriteBatch.DrawString(Fonts.Unifont18Font, laptopShell, LAPTOP_PROMPT_POS, Color.White);

                if (isDemo)
                {
                    spriteBatch.DrawString(Fonts.Unifont18Font, LAPTOP_COMMAND_MESSAGE_DEMO, LAPTOP_DEMO_POS, Color.Orange);
                }

                spriteBatch.DrawString(Fonts.Unifont18Font, PlanetPrompts[(byte)selectedPlanet], planetPromptPosition, PlanetPromptColors[(byte)selectedPlanet]);

                spriteBatch.Draw(AssetLibrary.CronusMarker, CronusPosition, null, PlanetSelectColors[(byte)PlanetType.Cronus], 0.0f, MarkerOrigin, 0.8f, SpriteEffects.None, 0);
                spriteBatch.Draw(AssetLibrary.NuskuMarker, NuskuPosition, null, PlanetSelectColors[(byte)PlanetType.Nusku], 0.0f, MarkerOrigin, 0.8f, SpriteEffects.None, 0);
                spriteBatch.Draw(AssetLibrary.AntumMarker, AntumPosition, null, PlanetSelectColors[(byte)PlanetType.Antum], 0.0f, MarkerOrigin, 0.8f, SpriteEffects.None, 0);

                spriteBatch.End();
            }
        }

        public override void HandleDialogAPress()
        {
            // The HomeWorld entry closes the terminal. In trial mode picking a planet does nothing
            // and the dialog stays open. Otherwise the transition starts, sounds play and the
            // dialog ends.
            if (this.selectedPlanet == PlanetType.HomeWorld)
            {
                this.EndDialog();
            }
            else if (isDemo)
            {
            }
            else
            {
                TransitionManager transitionManager = GalaxyGame.getInstance().gameManager.transitionManager;
                transitionManager.TransitionToPlanet(this.selectedPlanet);

                AudioManager.Play(AvatarGalaxyAudio.Accept, AvatarGalaxyAudio.Menu);
                AudioManager.Play(AvatarGalaxyAudio.Portal, AvatarGalaxyAudio.Player);
                this.EndDialog();
            }
        }

        /// <summary>
        /// Refreshed from Guide.IsTrialMode each time a dialog starts, so a purchase made since the
        /// last visit takes effect on the next opening.
        /// </summary>
        private void checkIsDemo()
        {
            if (Guide.IsTrialMode)
            {
                isDemo = true;
            }
            else
            {
                isDemo = false;
            }
        }


        public override void StartDialog()
        {
            checkIsDemo();
            dialogSlideInTween.Reset();
            // Marks the player as in dialog and moves the camera to the galaxy menu view.
            // DrawGalaxyMenu waits on that camera's transition.
            GalaxyGame.getInstance().controllingPlayer.inDialog = true;
            GalaxyGame.getInstance().gameManager.cameraManager.CameraGalaxyMenuStart(this);

        }

        public override void EndDialog()
        {
            // Dropping to NotAvailable rather than Available means the prompt returns on the next
            // update only if the player is still inside the box.
            this.dialogState = DialogState.NotAvailable;
            GalaxyGame.getInstance().controllingPlayer.inDialog = false;
            GalaxyGame.getInstance().gameManager.cameraManager.CameraGalaxyMenuEnd();
        }
    }
}
