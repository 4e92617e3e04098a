/*
 * A vertical menu list that draws up to displayCount rows of text clipped to a scissor rectangle,
 * with a highlight texture over the top row. Assigning Items clamps the selection index and calls
 * Refresh, which sizes the clip and highlight rectangles; until then both rectangles are
 * zero-sized. The constructors that take arguments fill itemPositions, but the parameterless one
 * does not, and Draw indexes that array. NextItem moves the index and plays a sound, and Draw
 * lists items starting at the index, so the selected item always sits in the highlighted top row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using com.obmefen.axe;

using System.Xml.Serialization;

namespace AvatarGalaxy
{
    public class ListSelect : Drawable
    {
        public Vector2 Position
        {
            get { return position; }
            set { this.position = value; }
        }
        public List<ListItem> Items
        {
            get { return items;  }
            set
            {
                // Setting Items is what runs Refresh; index is kept, moved back onto the last item
                // when the new list is shorter.
                items = value;
                // With index 4 and a new 3-item list, this gives Max(0, Min(4, 2)) = 2. For an
                // empty list, Min(4, -1) = -1 and Max lifts it to 0.
                index = Math.Max(0, Math.Min(index, items.Count - 1));
                Refresh();
            }
        }

        /// <summary>
        /// Height in pixels of one row, used both for row spacing and for the highlight's height.
        /// </summary>
        public const int LIST_ITEM_HEIGHT = 55;

        private int width = 300;
        private Texture2D selectedOver;
        private Rectangle selectedOverDestination;
        private Vector2 textOffset = new Vector2(7, 5);
        private Vector2 subTextOffset = new Vector2(22, 28);
        
        /// <summary>
        /// Scissor testing is on, so the ScissorRectangle that Draw sets actually clips the text.
        /// </summary>
        private RasterizerState _rasterizerState = new RasterizerState() { ScissorTestEnable = true };
        private int index = 0;
        private int displayCount = 5;
        private Vector2[] itemPositions = null;

        private Vector2 position = Vector2.Zero;
        private List<ListItem> items = new List<ListItem>();
        private Rectangle clipRectangle;

        public ListSelect() { }
        public ListSelect(int width, Vector2 position) { this.width = width; this.position = position; initListPositions(); }
        public ListSelect(int displayCount, int width, Vector2 position) { this.width = width; this.position = position; this.displayCount = displayCount; initListPositions(); }
        public ListSelect(int displayCount) { this.displayCount = displayCount; initListPositions(); }

        /// <summary>
        /// One offset per visible row, relative to position; with displayCount 5 the Y offsets are
        /// 0, 55, 110, 165 and 220.
        /// </summary>
        public void initListPositions()
        {
            itemPositions = new Vector2[displayCount];
            for (int i = 0; i < displayCount; i++)
            {
               itemPositions[i] = new Vector2(0, i * LIST_ITEM_HEIGHT);
            }
        }

        private void Refresh()
        {
            // The clip height covers every visible row, 55 * 5 = 275 pixels by default; X and Y
            // are filled in by Draw.
            clipRectangle = new Rectangle(0, 0, width, LIST_ITEM_HEIGHT * displayCount);
            selectedOverDestination = new Rectangle(0, 0, width, LIST_ITEM_HEIGHT);
        }

        public ListItem CurrentItem()
        {
            if (items.Count < 1)
                return null;

            // An empty list returns null, so callers must handle that case.
            return items.ElementAt(Math.Abs(index));
        }

        public void NextItem(TransitionDirection direction)
        {
            // Up raises the index and the other direction lowers it. At either end nothing changes
            // and no sound plays.
            if (direction == TransitionDirection.Up)
            {
                if(index < items.Count - 1)
                {
                    index++;
                    AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                }
            }
            else
            {
                if(index > 0)
                {
                    index--;
                    AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                }
            }
        }

        public void LoadContent(ContentManager content)
        {
            selectedOver = content.Load<Texture2D>("UI\\Menu\\selectedOver");
        }

        public void Update(GameTime gameTime)
        {                    
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {            
            // Immediate sorting sends each sprite as it is drawn, so the scissor change below
            // applies only to the draws after it, and the background stays unclipped.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, _rasterizerState);

            // The rectangles take the current position on every draw, so changing Position needs
            // no Refresh.
            clipRectangle.X = (int) position.X;
            clipRectangle.Y = (int) position.Y;
            this.selectedOverDestination.X = (int)position.X;
            this.selectedOverDestination.Y = (int)position.Y;

            spriteBatch.Draw(ScreenManager.screenBG, clipRectangle, null, Color.White);            

            // The previous scissor rectangle is kept here and put back before End.
            Rectangle r = spriteBatch.GraphicsDevice.ScissorRectangle;
            spriteBatch.GraphicsDevice.ScissorRectangle = clipRectangle;

            spriteBatch.Draw(selectedOver, selectedOverDestination, Color.White);
            for (int i = 0; i < displayCount; i++)
            {
                // Row i shows item index + i. For example, index 3 with 5 rows shows items 3 to 7,
                // or fewer when the list ends first.
                int ind = i + index;
                if (ind < items.Count)
                {
                    // Only the top row, the selected one, is white.
                    Color color = i == 0 ? Color.White : Color.Gray;
                    // The black outline is drawn first so the colored text lands on top of it.
                    Fonts.DrawTextOutline(spriteBatch, Fonts.DialogFont, items[ind].Name, position + itemPositions[i] + textOffset, Color.Black, 1f, 1.5f);
                    spriteBatch.DrawString(Fonts.DialogFont, items[ind].Name, position + itemPositions[i] + textOffset, color);

                    // SubText is optional; null skips the second line of the row.
                    if (items[ind].SubText != null)
                    {
                        Fonts.DrawTextOutline(spriteBatch, Fonts.DialogFont, items[ind].SubText, position + itemPositions[i] + subTextOffset, Color.Black, 1f, 1.5f);
                        spriteBatch.DrawString(Fonts.DialogFont, items[ind].SubText, position + itemPositions[i] + subTextOffset, color);
                    }

                }
            }

            spriteBatch.GraphicsDevice.ScissorRectangle = r;
            spriteBatch.End();
        }
    }
}
