/*
 * Draws the relics menu: a background anchored 50 pixels above screen centre, a pulsing cursor
 * over the selected slot, a marker for each relic that the saved progress data marks as acquired,
 * the selected relic's description or "?", and a Back prompt. Update advances two tweens and
 * writes their values into the alpha of relicsMenuColor and cursorColor, which Draw then uses.
 * Draw also copies the acquired flags from the progress data into relicsAcquired. It only ever
 * sets them to true. Slot indices are shared by all three arrays: 0 hammer, 1 wings, 2 heart, 3
 * ice orb, 4 fire orb, 5 tablet.
 */
using com.dreamwagon.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace AvatarGalaxy
{
    /// <summary>
    /// An instance of this class represent the relics screen. In addition
    /// to drawing the screen, this class handles information about what
    /// relics are acquired.
    /// </summary>
    public class RelicScreen
    {
        public Vector2 RelicBgPosition = new Vector2();

        /// <summary>
        /// Marker positions relative to RelicBgPosition. They are drawn from their top-left corner
        /// and differ slightly from the cursor offsets for the same slot, for example hammer (153,
        /// 72) against cursor (138, 74).
        /// </summary>
        public Vector2 HammerOffset = new Vector2(153, 72);
        public Vector2 WingOffset = new Vector2(-42, 76);
        public Vector2 HeartOffset = new Vector2(-237, 80);
        public Vector2 IceOrbOffset = new Vector2(-135, -55);
        public Vector2 FireOrbOffset = new Vector2(65, -55);
        public Vector2 TabletOffset = new Vector2(-58, -175);

        /// <summary>
        /// The colour starts with alpha 0, so anything drawn with relicsMenuColor stays invisible
        /// until the first Update copies the tween's value in.
        /// </summary>
        public Tween relicsFadeTween = new Tween(80, 255, 0.4f, new Function(Function.In));
        public Color relicsMenuColor = new Color(255, 255, 255, 0);

        /// <summary>
        /// Reset each time it completes, so with PingPong the cursor keeps pulsing for as long as
        /// Update runs.
        /// </summary>
        public Tween cursorTween = new Tween(0, 255, 0.6f, new Function(Function.PingPong));
        public Color cursorColor = new Color(255, 255, 255, 0);
        /// <summary>
        /// Six entries, one per slot index. Filled in the constructor.
        /// </summary>
        public Vector2[] cursorPositionOffsets = new Vector2[6];

        /// <summary>
        /// An index value which represents the currently selected relic.
        /// This is an index in to the cursorPositionOffsets array.
        /// </summary>
        public int selectedRelic = 0;

        /// <summary>
        /// The array of booleans that indicate which relics
        /// have been acquired.
        /// </summary>
        public bool[] relicsAcquired = new bool[6];

        /// <summary>
        /// Text drawn when an empty relic is selected.
        /// </summary>
        public string relicMissingText = "?";

        /// <summary>
        /// The array of text descriptions that display
        /// when a relic has been acquired and is selected
        /// on the relics screen.
        /// </summary>
        public string[] relicDescriptions = new string[6];

        /// <summary>
        /// The description sits 287 pixels left of the background anchor. The "?" text starts at
        /// the anchor's own x.
        /// </summary>
        private Vector2 descriptionOffset = new Vector2(-287, 240);
        private Vector2 descriptionMissingOffset = new Vector2(0, 240);

        private Vector2 backTextOffset = new Vector2(404, 254);
        private Vector2 backBtnOffset = new Vector2(350, 250);

        /// <summary>
        /// Delays the relic on each screen appearance to happen
        /// on a timer, instead of on keyboard input.
        /// </summary>
        public float relicScreenDelay = 500;
        /// <summary>
        /// SetDelay sets this counter back to 0.
        /// </summary>
        public float relicScreenDelayCounter = 0;
        public RelicScreen()
        {
            // The background is drawn with AssetLibrary.RelicsOrigin, so that origin point lands
            // at this position.
            RelicBgPosition.X = GameProperties.ScreenCenterPoint.X;
            RelicBgPosition.Y = GameProperties.ScreenCenterPoint.Y - 50;

            cursorPositionOffsets[0] = new Vector2(138, 74);
            cursorPositionOffsets[1] = new Vector2(-62, 74);
            cursorPositionOffsets[2] = new Vector2(-260, 74);
            cursorPositionOffsets[3] = new Vector2(-161, -53);
            cursorPositionOffsets[4] = new Vector2(38, -54);
            cursorPositionOffsets[5] = new Vector2(-62, -179);

            relicDescriptions[0] = "Hammer of Fate - Use this relic to build \nblocks in certain areas.";
            relicDescriptions[1] = "Wings of Grace - This relic will boost your \njump and allow you to cross larger terrain.";
            relicDescriptions[2] = "Phanes Heart - Enhances health.";
            relicDescriptions[3] = "Ice Orb - A powerful chilling weapon.";
            relicDescriptions[4] = "Fire Orb - Scorch your enemies with this weapon.";
            relicDescriptions[5] = "Tablet of Wisdom - The ultimate power. Wisdom.";
        }

        public void SetDelay()
        {
            relicScreenDelayCounter = 0;
        }

        public void Update(GameTime gameTime)
        {
            relicsFadeTween.Update(gameTime);
            // The cast to byte drops the fractional part of the tween value.
            relicsMenuColor.A = (byte)relicsFadeTween.Value;

            cursorTween.Update(gameTime);
            // Resetting here makes the cursor tween loop instead of stopping once it completes.
            if (cursorTween.IsComplete())
            {
                cursorTween.Reset();
            }
            cursorColor.A = (byte)cursorTween.Value;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(AssetLibrary.RelicsBG, RelicBgPosition, null, relicsMenuColor, 0, AssetLibrary.RelicsOrigin, 1, SpriteEffects.None, 1);
            // selectedRelic must stay within 0 to 5, since it indexes this array, relicsAcquired
            // and relicDescriptions.
            spriteBatch.Draw(AssetLibrary.RelicMenuCursor, RelicBgPosition + cursorPositionOffsets[selectedRelic], null, cursorColor, 0, Vector2.Zero, 1, SpriteEffects.None, 1);

            SaveData progressData = GalaxyGame.getInstance().progressData;

            // Each flag is checked on its own and sets the matching slot, so the order of these
            // checks does not change the result.
            if (progressData.acquiredHeart)
            {
                relicsAcquired[2] = true;
                spriteBatch.Draw(AssetLibrary.HeartMarker, RelicBgPosition + HeartOffset, relicsMenuColor);
            }
            if (progressData.acquiredWings)
            {
                relicsAcquired[1] = true;
                spriteBatch.Draw(AssetLibrary.WingMarker, RelicBgPosition + WingOffset, relicsMenuColor);
            }
            if (progressData.acquiredHammer)
            {
                relicsAcquired[0] = true;
                spriteBatch.Draw(AssetLibrary.HammerMarker, RelicBgPosition + HammerOffset, relicsMenuColor);
            }
            if (progressData.acquiredIceOrb)
            {
                relicsAcquired[3] = true;
                spriteBatch.Draw(AssetLibrary.IceOrbMarker, RelicBgPosition + IceOrbOffset, relicsMenuColor);
            }
            if (progressData.acquiredFireOrb)
            {
                relicsAcquired[4] = true;
                spriteBatch.Draw(AssetLibrary.FireOrbMarker, RelicBgPosition + FireOrbOffset, relicsMenuColor);
            }
            if (progressData.acquiredTablet)
            {
                relicsAcquired[5] = true;
                spriteBatch.Draw(AssetLibrary.TabletMarker, RelicBgPosition + TabletOffset, relicsMenuColor);
            }

            // relicsAcquired was just updated in this same call, so a description shows on the
            // first Draw after the progress data flags the relic.
            if (relicsAcquired[selectedRelic])
            {
                // The black outline is drawn first and the white text over it at the same
                // position, giving outlined text.
                Fonts.DrawTextOutline(spriteBatch, Fonts.DialogFont, relicDescriptions[selectedRelic],
                    RelicBgPosition + descriptionOffset, Color.Black, 1, 2);
                spriteBatch.DrawString(Fonts.DialogFont, relicDescriptions[selectedRelic],
                    RelicBgPosition + descriptionOffset, Color.White);
            }
            else
            {
                Fonts.DrawTextOutline(spriteBatch, Fonts.DialogFont, relicMissingText,
                    RelicBgPosition + descriptionMissingOffset, Color.Black, 1, 2);
                spriteBatch.DrawString(Fonts.DialogFont, relicMissingText,
                      RelicBgPosition + descriptionMissingOffset, Color.White);
            }

            // The Back button and its label use relicsMenuColor, so they fade in with the menu,
            // while the description text keeps fixed colours.
            spriteBatch.Draw(MainMenuScreen.BButton, RelicBgPosition + backBtnOffset, relicsMenuColor);
            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact24, "Back",
                RelicBgPosition + backTextOffset, Color.Black, 1, 2);
            spriteBatch.DrawString(Fonts.Impact24, "Back", RelicBgPosition + backTextOffset,
                relicsMenuColor);
        }
    }
}
