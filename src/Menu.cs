/*
 * Defines a text menu item and the event data it raises when chosen. A MenuEntry keeps its label,
 * font, position and a pulsing alpha; Draw advances that pulse on each call and renders the label
 * with an outline, larger and brighter when selected. OnSelectEntry raises Selected with the index
 * given at construction, which is how a menu learns which entry was picked.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AvatarGalaxy;
using com.obmefen.axe;
using System.Xml.Serialization;

namespace AvatarGalaxy
{
    /// <summary>
    /// Carries the entry index given to the MenuEntry constructor, not its current position in a
    /// list.
    /// </summary>
    public class MenuEntrySelectedEventArgs : EventArgs
    {
        int index;

        public MenuEntrySelectedEventArgs(int index)
        {
            this.index = index;
        }
        public int Index
        {
            get { return index; }
        }
    }

    class MenuEntry
    {
        string text;

        protected SpriteFont spriteFont;
        Vector2 position;
        string description;
        Texture2D texture;
        Texture2D selectedTexture;

        
        
        protected Color selectedTextColor;
        protected Color selectedColor;
        /// <summary>
        /// Pulse state: the current alpha, a draw-call counter and the direction, where true means
        /// fading down.
        /// </summary>
        protected byte alphaSelect;
        protected int alphaCount;
        protected bool alphaCycle;

        //constructors
        public MenuEntry(string text, int index)
        {
            // The pulse starts at 225 and fades down first.
            alphaCount = 0;
            alphaCycle = true;
            alphaSelect = 225;

            selectedColor = new Color(255, 255, 255, 225);
            selectedTextColor = new Color(255, 255, 255);
            this.text = text;
            this.index = index;
        }

        protected int index;




        #region Properties
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the font of this menu entry.
        /// </summary>
        public SpriteFont Font
        {
            get { return spriteFont; }
            set { spriteFont = value; }
        }

       
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }


        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public Texture2D SelectedTexture
        {
            get { return selectedTexture; }
            set { selectedTexture = value; }
        }

        public Color SelectedTextColor
        {
            get { return selectedTextColor; }
            set { selectedTextColor = value; }
        }
        

        public event EventHandler<MenuEntrySelectedEventArgs> Selected;

        /// <summary>
        /// The null check lets an entry with no handlers be selected without throwing.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            if (Selected != null)
                Selected(this, new MenuEntrySelectedEventArgs(index));
        }
        #endregion

        #region Update and Draw

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {

        }
        /// <summary>
        /// Advances the pulse even when unselected or when nothing is drawn, so its rate follows
        /// draw calls: alpha steps by 10 every third call, falling 225 to 45 before turning and
        /// rising to 235 before turning, all within byte range.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            alphaCount++;
            if (alphaCount % 3 == 0)
            {

                if (alphaCycle)
                {
                    alphaSelect -= 10;
                    if (alphaSelect < 50)
                        alphaCycle = false;
                }
                else
                {
                    alphaSelect += 10;
                    if (alphaSelect > 225)
                        alphaCycle = true;
                }
                // Checked only on multiples of three, so the counter resets at 10002.
                if (alphaCount > 9999)
                    alphaCount = 0;
            }
            // Overwrites only the alpha of the selected color, so a color set through
            // SelectedTextColor keeps its RGB but not its alpha.
            selectedTextColor.A = alphaSelect;

            Color textColor = isSelected ? selectedTextColor : Fonts.TitleColor;

            // Draws into the manager's shared SpriteBatch, so the caller must have begun it.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            //drawing stuff

            //method to call for special color and size if selected
            if (spriteFont != null && !string.IsNullOrEmpty(text))
            {
         
                Vector2 size = spriteFont.MeasureString(text);

                if (isSelected)
                {
                    // The selected label is drawn at 1.02 scale: a teal outline, then white, then
                    // the pulsing color on top at the same spot.
                    Fonts.DrawTextOutline(spriteBatch, spriteFont, text, position + screen.offset, Color.Teal, 1.02f, 2f);
                    spriteBatch.DrawString(spriteFont, text,
                   position + screen.offset, Color.White, 0.0f, Vector2.Zero, 1.02f, SpriteEffects.None, 1);
                    spriteBatch.DrawString(spriteFont, text,
                  position + screen.offset, textColor, 0.0f, Vector2.Zero, 1.02f, SpriteEffects.None, 1);
                }
                else
                {
                    // An unselected label uses a light-blue outline and gray text at normal scale.
                    Fonts.DrawTextOutline(spriteBatch, spriteFont, text, position + screen.offset, Color.LightBlue, 1, 1f);
                    spriteBatch.DrawString(spriteFont, text,
                   position + screen.offset, Color.Gray);
                }
                
            }



        }

        #endregion

        #region Selection Effects
        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Reads Font directly, so it throws when no font has been set.
            return Font.LineSpacing;
        }

        #endregion


    }
}
