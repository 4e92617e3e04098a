/*
 * A non-player character built on Player that can talk to the controlling player, plus four named
 * characters with fixed positions and dialog text. Each frame, Update refreshes gamepad state,
 * moves a trigger box with the character, advances animation and drives a three-state dialog:
 * NotAvailable becomes Available while the controlling player's collision box overlaps the trigger
 * box, a fresh A press makes it Active and calls StartDialog, and later presses step through
 * dialogStack until EndDialog resets it. Draw renders the avatar, then either a floating name with
 * a button prompt or a sliding dialog pane, depending on that state. Each subclass refills
 * dialogStack from game progress in its Update override before calling the base Update. Draw
 * relies on the renderer and effect that Init creates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    public class Npc : Player
    {
        public BasicEffect dialogEffect;
        /// <summary>
        /// Its value is used directly as a sprite scale in the floating prompt and, multiplied by
        /// 130, on the dialog pane, where .005 and .0057 become 0.65 and 0.741. Update resets it
        /// whenever it completes, so it keeps repeating.
        /// </summary>
        protected Tween aButtonTween = new Tween(.005f, .0057f, .6f, new Function(Function.PingPong));
        /// <summary>
        /// Its value is copied into slideOffset.X every Update, so the pane, button and text move
        /// together horizontally after StartDialog resets it.
        /// </summary>
        protected Tween dialogSlideInTween = new Tween(-700, 0, .35f, new Function(Function.Linear));
        /// <summary>
        /// Only X is ever written; it is added to every pane element position in DrawDialogActive.
        /// </summary>
        Vector2 slideOffset = new Vector2();

        /// <summary>
        /// Raises the name label's anchor 1.75 units above Position.
        /// </summary>
        public Vector3 NAME_OFFSET = new Vector3(0, 1.75f, 0);
        /// <summary>
        /// Position of the name text in the label's local space, where glyphs are scaled by 0.01.
        /// </summary>
        public Vector2 NAME_X_OFFSET = new Vector2(0.55f, 0.03f);
        /// <summary>
        /// Screen-pixel position of the pane; the two offsets below are relative to it, putting the
        /// text at (135, 115) and the A button at (838, 270) before the slide offset.
        /// </summary>
        public Vector2 DIALOG_PANE_POSITION = new Vector2(110, 90);
        public Vector2 DIALOG_PANE_TEXT_OFFSET = new Vector2(25, 25);
        public Vector2 DIALOG_PANE_A_BTN_OFFSET = new Vector2(728, 180);

        /// <summary>
        /// Recomputed each Update as dialogBoxRef shifted by Position, so the trigger area follows
        /// the character.
        /// </summary>
        public Bound3f dialogBox = new Bound3f();
        public Bound3f dialogBoxRef = new Bound3f(-1.2f, 1.6f, 1.2f, 0, -1.2f, 1.2f);

        /// <summary>
        /// Only Update, StartDialog's caller and EndDialog change this; DialogState.Available shows
        /// the prompt and Active shows the pane.
        /// </summary>
        public DialogState dialogState = DialogState.NotAvailable;
        public bool usesAvatar = true;
        public String name = "Jimmy";

        /// <summary>
        /// Index into dialogStack of the frame on screen; HandleDialogAPress advances it and
        /// EndDialog sets it back to 0.
        /// </summary>
        public int dialogCounter = 0;
        /// <summary>
        /// Null here; subclasses allocate it. DrawDialogActive and HandleDialogAPress index it, so
        /// it must hold at least one frame before the state becomes Active.
        /// </summary>
        public DialogFrame[] dialogStack = null;

        // Create a new npc, loading npc animations if it uses an avatar
        public Npc()
            : base()
        {
            // At this point usesAvatar still holds its initializer value true, so this constructor
            // always loads the animations.
            if (usesAvatar)
            {
                animations = AvatarUtil.CreateNpcAnimationData();
            }
            this.Position = new Vector3(40, 10, 30);
        }
        /// <summary>
        /// Sets only the flag; animations and Position stay as the base constructor left them.
        /// </summary>
        public Npc(bool usesAvatar)
            : base()
        {
            this.usesAvatar = usesAvatar;
        }


        // Once description is constructed, build player mesh and create the
        // avatar renderer.
        public virtual void Init()
        {
            // A random appearance is made only when no description was supplied, as
            // Init(AvatarDescription) does.
            if (usesAvatar)
            {
                if (avatarDescription == null)
                {
                    avatarDescription = AvatarDescription.CreateRandom();
                }
                avatarRenderer = new AvatarRenderer(avatarDescription);
            }
            // Puts the slide at its end so nothing slides until StartDialog resets it.
            dialogSlideInTween.MakeComplete();
            // The floating name and prompt in DrawDialogPrompt are drawn through this effect,
            // which carries their world, view and projection.
            this.dialogEffect = new BasicEffect(GalaxyGame.getInstance().GraphicsDevice);
            dialogEffect.TextureEnabled = true;
            dialogEffect.VertexColorEnabled = true;
        }

        /// <summary>
        /// The description is stored first so Init keeps it instead of creating a random one.
        /// </summary>
        public virtual void Init(AvatarDescription description)
        {
            this.avatarDescription = description;
            this.Init();
        }


        // Update and return the dialog state
        public virtual DialogState Update(GameTime gameTime, bool dummyVar)
        {
            // Keeping last frame's pad state lets the A check below react only on the frame the
            // button goes down.
            lastGamePadState = currentGamePadState;

            currentGamePadState = GamePad.GetState(InputManager.controllingPlayer);

            HeadPosition = Position + HeadPositionOffset;

            dialogBox.l = dialogBoxRef.l + Position.X;
            dialogBox.r = dialogBoxRef.r + Position.X;
            dialogBox.n = dialogBoxRef.n + Position.Z;
            dialogBox.f = dialogBoxRef.f + Position.Z;
            dialogBox.t = dialogBoxRef.t + Position.Y;
            dialogBox.b = dialogBoxRef.b + Position.Y;

            // The animation's second argument is true only while running; any other clip runs once
            // and then PlayRandomIdle picks the next one when its position reaches its length.
            bool active = currentAnimationType == PlayerAnimationType.Run;
            getCurrentAnimation().Update(gameTime.ElapsedGameTime, active);

            if (!active)
            {
                // If the Animation has ended go back to idle
                if (getCurrentAnimation().CurrentPosition == getCurrentAnimation().Length)
                {
                    PlayRandomIdle();
                }
            }

            // Check if our pioneer has collided with the npc
            Player player = GalaxyGame.getInstance().controllingPlayer;
            // Only Available drops back to NotAvailable when the player leaves the box; an Active
            // dialog stays open wherever the player goes.
            if (player.collisionBox.intersects(dialogBox))
            {
                player.dialogAvailable = true;
                // if we have collided check if the npc has an available dialog
                if (dialogState == DialogState.NotAvailable)
                {
                    dialogState = DialogState.Available;
                }
            }
            else if (dialogState == DialogState.Available)
            {
                dialogState = DialogState.NotAvailable;
            }
            this.aButtonTween.Update(gameTime);
            if (this.aButtonTween.IsComplete())
            {
                this.aButtonTween.Reset();
            }

            // Check if the A button is pressed for dialogAvauilable
            if (dialogState != DialogState.NotAvailable)
            {
                // Requires A down now and up last frame, so holding the button advances just one
                // step.
                if ((currentGamePadState.Buttons.A == ButtonState.Pressed) &&
                (lastGamePadState.Buttons.A != ButtonState.Pressed))
                {
                    // The opening press shows dialogStack[dialogCounter], which is 0 at first and
                    // after every EndDialog.
                    if (dialogState == DialogState.Available)
                    {
                        dialogState = DialogState.Active;
                        StartDialog();
                    }
                    else if (dialogState == DialogState.Active)
                    {
                        HandleDialogAPress();
                    }
                }
            }

            // Advanced every frame whatever the state, so the offset keeps its end value between
            // dialogs.
            dialogSlideInTween.Update(gameTime);
            slideOffset.X = dialogSlideInTween.Value;
            return dialogState;
        }

        public virtual void Draw(GameTime gameTime, Matrix view,
                                                    Matrix projection)
        {
            BonesToWorldSpace();

            // Calculate matrix to render pioneer into position. Spin character.
            Matrix worldMatrix = Matrix.CreateRotationY(AvatarYaw) *
                                 Matrix.CreateTranslation(Position);

            // Set the renderer properties and draw.
            avatarRenderer.World = worldMatrix;
            avatarRenderer.View = view;
            avatarRenderer.Projection = projection;
            avatarRenderer.Draw(getCurrentAnimation());

            // NotAvailable draws neither the prompt nor the pane.
            if (dialogState == DialogState.Available)
            {
                DrawDialogPrompt(view, projection);
            }
            else if (dialogState == DialogState.Active)
            {
                DrawDialogActive(view, projection);
            }

            if (GalaxyGame.DEBUG_MODE)
            {
                DrawDebug(view, projection);
            }

        }

        public void DrawDialogPrompt(Matrix view, Matrix projection)
        {
            SpriteBatch batch = GalaxyGame.getInstance().screenManager.SpriteBatch;
            // The current camera's position and direction orient the name label toward the viewer.
            BaseCamera cam = GalaxyGame.getInstance().gameManager.cameraManager.getCurrentCamera();

            Vector3 namePosition = Position + NAME_OFFSET;
            // The billboard turns only about the downward axis, so the label stays vertical, and
            // pointing that axis down lines it up with SpriteBatch's downward y so text reads
            // right side up.
            dialogEffect.World = Matrix.CreateConstrainedBillboard(namePosition, cam.Position, Vector3.Down, cam.Direction, this.HeadPosition);
            dialogEffect.View = view;
            dialogEffect.Projection = projection;

            // Half the string size is used as the origin to centre the name on NAME_X_OFFSET; the
            // A button reuses the same origin, so its placement also depends on the name's length.
            Vector2 measurements = Fonts.Impact24.MeasureString(name) / 2;
            // With a custom effect the batch draws in the effect's 3D space; DepthRead lets nearer
            // scenery hide the label without writing depth, and CullNone keeps it visible from
            // either side.
            batch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, dialogEffect);
            batch.DrawString(Fonts.Impact24, name, NAME_X_OFFSET, Color.White, 0, measurements, 0.01f,
                       SpriteEffects.None, 0);

            batch.Draw(MainMenuScreen.AButton, Vector2.Zero, null, Color.White, 0, measurements, aButtonTween.Value, SpriteEffects.None, 0);

            batch.End();
        }

        public virtual void DrawDialogActive(Matrix view, Matrix projection)
        {
            // Default Begin draws in screen pixels, so the pane stays fixed on screen while the
            // camera pans.
            SpriteBatch batch = GalaxyGame.getInstance().screenManager.SpriteBatch;
            batch.Begin();

            batch.Draw(AssetLibrary.DialogPane, (DIALOG_PANE_POSITION + slideOffset), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

            batch.Draw(MainMenuScreen.AButton, (DIALOG_PANE_POSITION + DIALOG_PANE_A_BTN_OFFSET + slideOffset), null, Color.White, 0, Vector2.Zero, 130 * aButtonTween.Value, SpriteEffects.None, 0);

            // The outline is drawn first so the white text drawn next at the same position sits on
            // top of it.
            Fonts.DrawTextOutline(batch, Fonts.DialogFont, dialogStack[this.dialogCounter].text, (DIALOG_PANE_POSITION + DIALOG_PANE_TEXT_OFFSET + slideOffset), Color.Black, 1, 2.0f);

            batch.DrawString(Fonts.DialogFont, dialogStack[this.dialogCounter].text, (DIALOG_PANE_POSITION + DIALOG_PANE_TEXT_OFFSET + slideOffset), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1);



            batch.End();
        }

        /// <summary>
        /// Draws the trigger box outline with the inherited basicEffect, letting its overlap with
        /// the player be checked by eye.
        /// </summary>
        public void DrawDebug(Matrix view, Matrix projection)
        {
            GraphicsDevice graphics = GalaxyGame.getInstance().GraphicsDevice;
            basicEffect.View = view;
            basicEffect.World = Matrix.Identity;
            basicEffect.VertexColorEnabled = true;
            basicEffect.Projection = projection;

            if (GalaxyGame.DEBUG_MODE)
            {
                GraphicsHelper.drawBound(graphics, dialogBox, basicEffect, Color.White);
            }
        }

        /// <summary>
        /// With three frames the counter goes 0, 1, 2 and the press after that ends the dialog, so
        /// one opening press plus three more run a full conversation.
        /// </summary>
        public virtual void HandleDialogAPress()
        {
            if (dialogCounter < dialogStack.Length - 1)
            {
                dialogCounter++;
            }
            else
            {
                EndDialog();
            }
        }

        /// <summary>
        /// Replays the slide-in from -700, marks the controlling player as in dialog and starts the
        /// camera pan toward this character.
        /// </summary>
        public virtual void StartDialog()
        {
            this.dialogSlideInTween.Reset();
            GalaxyGame.getInstance().controllingPlayer.inDialog = true;
            GalaxyGame.getInstance().gameManager.cameraManager.CameraNpcPanStart(this);
        }

        public virtual void EndDialog()
        {
            // Counter goes back to 0 so the next conversation starts at the first frame; if the
            // player still overlaps, the next Update sets Available again and the prompt
            // reappears.
            this.dialogCounter = 0;
            this.dialogState = DialogState.NotAvailable;
            GalaxyGame.getInstance().controllingPlayer.inDialog = false;
            GalaxyGame.getInstance().gameManager.cameraManager.CameraNpcPanEnd();
        }

    }

    /// <summary>
    /// One-frame dialog whose text depends only on whether the hammer has been acquired.
    /// </summary>
    public class Scientist : Npc
    {
        DialogFrame beforeHammerFoundDialog = new DialogFrame("The Galactic Transport system is at the top of this tower\n" +
                                                              "but the stairs have been badly damaged. They could be \n" +
                                                              "repaired by the Hammer of Fate, but it went missing after\n" +
                                                              "the attack.");
        DialogFrame afterHammerFoundDialog = new DialogFrame("You have found the Hammer of Fate! Equip the hammer and \n" +
                                                             "see if you can repair these steps. The transport above \n" +
                                                             "will take you to other worlds. Good luck!");
        public Scientist()
            : base()
        {
            dialogStack = new DialogFrame[1];
            AvatarYaw = 0;
            this.Init(new AvatarDescription(ScientistDescription.getDescription()));
            name = "Scientist";
            this.Position = new Vector3(51, 10, 40);
        }

        /// <summary>
        /// The frame is chosen before base.Update, so a dialog opened or drawn this frame uses text
        /// that matches current progress.
        /// </summary>
        public override DialogState Update(GameTime gameTime, bool dummyVar)
        {
            if (GalaxyGame.getInstance().progressData.acquiredHammer)
            {
                dialogStack[0] = afterHammerFoundDialog;
            }
            else
            {
                dialogStack[0] = beforeHammerFoundDialog;
            }

            return base.Update(gameTime, dummyVar);
        }
    }

    public class Riley : Npc
    {
        DialogFrame normalDialog1 = new DialogFrame("We have known for a long time that a dark power was \n" +
                                                    "in search of our mystical relics...");
        DialogFrame normalDialog2 = new DialogFrame("We never could have imagined it would happen like this. \n" +
                                                    "They struck without warning and left our world crumbling. \n" +
                                                    "You may be our last hope hero!");
        DialogFrame normalDialog3 = new DialogFrame("Find a way to the top of the Galactic Transport and portal. \n" +
                                                    "to the worlds that are left programmed there... \n" +
                                                    "We must find the relics!");

        DialogFrame endOfGameDialog1 = new DialogFrame("Few would have accepted my quest, and may would have \n" +
                                                       "failed trying.");
        DialogFrame endOfGameDialog2 = new DialogFrame("We can now start to rebuild our world using the relics you \n" +
                                                       "have so bravely recovered. Thanks to you hero.");
        DialogFrame endOfGameDialog3 = new DialogFrame("Fin");

        public Riley()
            : base()
        {
            // Three slots, replaced as a set below so every counter value 0 to 2 points at frames
            // from the same conversation.
            dialogStack = new DialogFrame[3];
            AvatarYaw = 1.67f;
            this.Init(new AvatarDescription(RileyDescription.getDescription()));
            name = "Riley";
            this.Position = new Vector3(9, 13, 46);
        }

        public override DialogState Update(GameTime gameTime, bool dummyVar)
        {
            // Once every relic is found, all three frames switch to the ending text, even in the
            // middle of a conversation.
            if (GalaxyGame.getInstance().AllRelicsFound())
            {
                dialogStack[0] = endOfGameDialog1;
                dialogStack[1] = endOfGameDialog2;
                dialogStack[2] = endOfGameDialog3;
            }
            else
            {
                dialogStack[0] = normalDialog1;
                dialogStack[1] = normalDialog2;
                dialogStack[2] = normalDialog3;
            }

            return base.Update(gameTime, dummyVar);
        }
    }

    public class Paul : Npc
    {
        DialogFrame normalDialog = new DialogFrame("Well my guess is we have to get to the Galactic \n" +
                                                   "Transport if there is any hope to find our relics.");
        DialogFrame foundHammerDialog = new DialogFrame("I think you are going to need an orb to use as \n" +
                                                        "a weapon. My guess is Cronus or Nusku.");
        DialogFrame endOfGameDialog = new DialogFrame("You are an awesome hero!");
        DialogFrame defaultDialog = new DialogFrame("You are well on your way! Good Luck!");
        /// <summary>
        /// One-frame dialog picked from four texts by progress.
        /// </summary>
        public Paul()
            : base()
        {
            dialogStack = new DialogFrame[1];
            AvatarYaw = 1.67f;
            // A new random male appearance is made each time a Paul is constructed.
            this.Init(AvatarDescription.CreateRandom(AvatarBodyType.Male));
            name = "Paul";
            this.Position = new Vector3(83, 10, 45);
        }

        public override DialogState Update(GameTime gameTime, bool dummyVar)
        {
            // Checks run in priority order: all relics gives the ending text; hammer without
            // either orb gives the orb hint; no hammer gives the opening text; otherwise (hammer
            // and an orb but not every relic) the encouragement text is shown.
            if (GalaxyGame.getInstance().AllRelicsFound())
            {
                dialogStack[0] = endOfGameDialog;
            }
            else if (GalaxyGame.getInstance().progressData.acquiredHammer && !GalaxyGame.getInstance().FoundEitherOrb())
            {
                dialogStack[0] = foundHammerDialog;
            }
            else if (!GalaxyGame.getInstance().progressData.acquiredHammer)
            {
                dialogStack[0] = normalDialog;
            }
            else
            {
                dialogStack[0] = defaultDialog;
            }

            return base.Update(gameTime, dummyVar);
        }
    }

    /// <summary>
    /// One-frame dialog that, like the scientist's, switches on whether the hammer has been
    /// acquired.
    /// </summary>
    public class Becky : Npc
    {
        DialogFrame beforeHammerFoundDialog = new DialogFrame("When the world started crumbling I ran to this cave \n" +
                                                              "to hide. I can't stop looking at this strange hammer... \n");
        DialogFrame afterHammerFoundDialog = new DialogFrame("You are very brave to pick up that hammer! You must\n" +
                                                             "Be a mighty warrior. Good luck! \n");
        public Becky()
            : base()
        {
            dialogStack = new DialogFrame[1];
            AvatarYaw = -1.67f;
            this.Init(new AvatarDescription(BeckyDescription.getDescription()));
            name = "Becky";
            this.Position = new Vector3(22, 4, 22);
        }

        public override DialogState Update(GameTime gameTime, bool dummyVar)
        {
            if (GalaxyGame.getInstance().progressData.acquiredHammer)
            {
                dialogStack[0] = afterHammerFoundDialog;
            }
            else
            {
                dialogStack[0] = beforeHammerFoundDialog;
            }

            return base.Update(gameTime, dummyVar);
        }
    }
}
