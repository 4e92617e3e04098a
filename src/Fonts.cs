/*
 * Holds the interface's sprite fonts, which are loaded once through LoadContent, along with a set
 * of fixed text colors. Two character-count wrappers insert newlines in place of spaces. A third
 * splitter measures pixel widths and returns the rows as a list. The drawing helpers center text
 * on a point and fake an outline by stamping the same string eight times around it. The callers
 * draw the real text on top afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AvatarGalaxy
{
    static class Fonts
    {
        #region Fonts

        /// <summary>
        /// Each font field stays null until LoadContent assigns it, so every getter below returns
        /// null if it is read before loading.
        /// </summary>
        static SpriteFont impact72;
        /// <summary>
        /// Gets Impact font in 72pt
        /// </summary>
        public static SpriteFont Impact72 { get { return impact72; } }

        static SpriteFont impact36;
        /// <summary>
        /// Gets Impact font in 36pt
        /// </summary>
        public static SpriteFont Impact36 { get { return impact36; } }

        static SpriteFont impact30;
        /// <summary>
        /// Gets Impact font in 30pt
        /// </summary>
        public static SpriteFont Impact30 { get { return impact30; } }

        static SpriteFont impact24;
        /// <summary>
        /// Gets Impact font in 24pt
        /// </summary>
        public static SpriteFont Impact24 { get { return impact24; } }

        static SpriteFont impact18;
        /// <summary>
        /// Gets Impact font in 18pt
        /// </summary>
        public static SpriteFont Impact18 { get { return impact18; } }

        static SpriteFont dialogFont;
        /// <summary>
        /// Gets the dialog font
        /// </summary>
        public static SpriteFont DialogFont { get { return dialogFont; } }

        static SpriteFont unifont18Font;
        /// <summary>
        /// Gets Unifont 18pt
        /// </summary>
        public static SpriteFont Unifont18Font { get { return unifont18Font; } }

        #endregion

        #region Colors

        /// <summary>
        /// Color for catalog number
        /// </summary>
        public static readonly Color CountColor = new Color(79, 24, 44);

        /// <summary>
        /// Color for the title in labels
        /// </summary>
        public static readonly Color TitleColor = new Color(255, 255, 255);

        /// <summary>
        /// Color for caption of labels or names in detail
        /// </summary>
        public static readonly Color CaptionColor = new Color(228, 168, 57);

        /// <summary>
        /// Color for highlighted texts
        /// </summary>
        public static readonly Color HighlightColor = new Color(223, 206, 148);

        /// <summary>
        /// Color for navbar
        /// </summary>
        public static readonly Color DisplayColor = new Color(255, 255, 255);

        /// <summary>
        /// Color for description
        /// </summary>
        public static readonly Color DescriptionColor = new Color(0, 0, 0);

        /// <summary>
        /// Color for housing restrictions
        /// </summary>
        public static readonly Color RestrictionColor = new Color(0, 0, 0);

        /// <summary>
        /// Color for stats modifier
        /// </summary>
        public static readonly Color ModifierColor = new Color(0, 0, 0);
       
        //Menu Colors
       
        public static readonly Color MenuSelectedColor = new Color(109, 219, 247);
        #endregion

        #region Content

        /// <summary>
        /// Load all the fonts in the interface
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");

            // Asset names are paths relative to the content manager's root. If an asset is
            // missing, Load throws and the fonts after it are left unassigned.
            impact72 = contentManager.Load<SpriteFont>("Fonts/Impact72");
            impact36 = contentManager.Load<SpriteFont>("Fonts/Impact36");
            impact30 = contentManager.Load<SpriteFont>("Fonts/Impact30");
            impact24 = contentManager.Load<SpriteFont>("Fonts/Impact24");
            impact18 = contentManager.Load<SpriteFont>("Fonts/Impact18");
            dialogFont = contentManager.Load<SpriteFont>("Fonts/DialogFont");
            unifont18Font = contentManager.Load<SpriteFont>("Fonts/unifont18");
        }

        /// <summary>
        /// Unload the fonts
        /// </summary>
        public static void UnloadContent()
        {
        }

        #endregion

        #region Text Formatting

        /// <summary>
        /// Break a string into assigned maximum lines by spliting spaces
        /// </summary>
        public static string BreakTextIntoLines(string text, int maximumCharactersPerLine, int maximumLines)
        {
            // Both limits must be positive. Null or empty text is checked after them, so a bad
            // limit throws even when there is no text.
            if (maximumLines <= 0)
                throw new ArgumentOutOfRangeException("maximumLines");

            if (maximumCharactersPerLine <= 0)
                throw new ArgumentOutOfRangeException("maximumCharactersPerLine");

            if (string.IsNullOrEmpty(text))
                return string.Empty;

            // Text exactly maximumCharactersPerLine long also comes back unchanged, because the
            // loop test below is then false on its first check.
            if (text.Length < maximumCharactersPerLine)
                return text;

            // Breaks are written into a copy while the original text is still searched. This works
            // because swapping a space for a newline keeps every index the same.
            StringBuilder stringBuilder = new StringBuilder(text);
            int lines = 0;

            int startIndex = 0;
            // Each pass makes one break. maximumLines therefore caps the number of breaks, so up
            // to maximumLines + 1 lines can come out, and any remainder after the last break stays
            // unbroken.
            while (text.Length - startIndex > maximumCharactersPerLine && lines < maximumLines)
            {
                // This walks forward from space to space and keeps the last one at most
                // maximumCharactersPerLine past the previous break. For "the quick brown fox" with
                // 10, the spaces are at 3, 9 and 15, so startIndex ends at 9.
                int lineEnd = startIndex + 1 + maximumCharactersPerLine;
                // IndexOf returns -1 once no space is left, which ends the walk through the
                // blankSpace >= 0 test.
                for (int blankSpace = startIndex; blankSpace >= 0 && blankSpace < lineEnd; blankSpace = text.IndexOf(' ', startIndex + 1))
                {
                    startIndex = blankSpace;
                }

                // The count of 1 limits the replacement to the single character at startIndex.
                stringBuilder.Replace(' ', '\n', startIndex, 1);

                lines++;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Break a string into assigned maximum lines by spliting spaces
        /// </summary>
        public static string BreakTextIntoLines(string text, int maximumCharactersPerLine)
        {
            if (maximumCharactersPerLine <= 0)
                throw new ArgumentOutOfRangeException("maximumCharactersPerLine");

            if (string.IsNullOrEmpty(text))
                return string.Empty;

            if (text.Length < maximumCharactersPerLine)
                return text;

            StringBuilder stringBuilder = new StringBuilder(text);
            int lines = 0;

            int startIndex = 0;
            // This uses the same space-to-space walk as the overload above, with no cap on the
            // number of breaks. It repeats while more than maximumCharactersPerLine characters
            // follow the last break.
            while (text.Length - startIndex > maximumCharactersPerLine)
            {
                int lineEnd = startIndex + 1 + maximumCharactersPerLine;
                for (int blankSpace = startIndex; blankSpace >= 0 && blankSpace < lineEnd; blankSpace = text.IndexOf(' ', startIndex + 1))
                {
                    startIndex = blankSpace;
                }

                stringBuilder.Replace(' ', '\n', startIndex, 1);

                lines++;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Break a string into a list based on the font width
        /// </summary>
        public static List<string> BreakTextIntoList(string text, SpriteFont font, int rowWidth)
        {
            // The font and width are checked before the text, so bad arguments throw even for
            // empty text.
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            if (rowWidth <= 0)
            {
                throw new ArgumentOutOfRangeException("rowWidth");
            }

            List<string> splitString = new List<string>();
            // Null or empty text yields one empty row. Together with the single-row return below
            // and the loop, which runs at least once because Split returns at least one element,
            // the list is never empty.
            if (string.IsNullOrEmpty(text))
            {
                splitString.Add(string.Empty);
                return splitString;
            }
            // Widths are measured at scale 1, so rowWidth is in unscaled pixels. Text that fits is
            // returned whole without splitting.
            if (font.MeasureString(text).X <= rowWidth)
            {
                splitString.Add(text);
                return splitString;
            }

            // Splitting on single spaces keeps an empty string for each extra space in a run.
            // These are joined back in like words, so the spacing survives in the rows.
            string[] words = text.Split(' ');
            int wordIndex = 0;
            string row;
            // The index into words is shared by both loops, so each word is placed in exactly one
            // row.
            while (wordIndex < words.Length)
            {

                int wordsInRow = 0;
                row = string.Empty;
                while (wordIndex < words.Length)
                {
                    string test = row;
                    if (test.Length < 1)
                    {
                        test += words[wordIndex];
                    }
                    else
                    if (test[test.Length - 1] == '.' || test[test.Length - 1] == '?' || test[test.Length - 1] == '!') //End of sentence
                    {
                        // After a word ending in a period, question mark or exclamation mark, two
                        // spaces are used. For example, "Hi. there" becomes "Hi.  there", and that
                        // wider string is the one measured.
                        test += "  " + words[wordIndex];
                    }
                    else
                    {
                        test += " " + words[wordIndex];
                    }


                    // The wordsInRow > 0 check puts the first word of a row in even if it alone is wider
                    // than rowWidth. Without it, an oversized word would never be placed and the
                    // outer loop would not end.
                    if (wordsInRow > 0 && font.MeasureString(test).X > rowWidth)
                    {
                        break;
                    }

                    // The trial string becomes the row only after it passes the width check. A
                    // rejected word stays at wordIndex and starts the next row.
                    row = test;
                    wordsInRow++;
                    wordIndex++;
                }
                splitString.Add(row);
            }

            return splitString;
        }

        #endregion

        #region Drawing

        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font,
            string text, Vector2 position, Color color)
        {
            if (spriteBatch == null)
                throw new ArgumentNullException("spriteBatch");

            if (font == null)
                throw new ArgumentNullException("font");

            if (string.IsNullOrEmpty(text))
                return;

            // Returns early for empty text only after both objects are checked.
            Vector2 size = font.MeasureString(text);

            // Half the measured size is truncated to whole pixels before it is subtracted. Text
            // measuring 101 by 40 centered at (400, 300) is drawn from (350, 280).
            Vector2 drawPosition = new Vector2(position.X - (int)(size.X / 2), position.Y - (int)(size.Y / 2));

            // Layer depth is 1 at the top of the screen and falls toward 0 at its bottom edge; a Y
            // of half the screen height gives 0.5. This matters only when the SpriteBatch sorts by
            // depth.
            spriteBatch.DrawString(font, text, drawPosition, color, 0, Vector2.Zero, 1, SpriteEffects.None, 1.0f - position.Y / Constants.SCREEN_RECT.Height);
        }

        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font,
            string text, Vector2 position, Color color, float scale)
        {
            if (spriteBatch == null)
                throw new ArgumentNullException("spriteBatch");

            if (font == null)
                throw new ArgumentNullException("font");

            if (string.IsNullOrEmpty(text))
                return;

            Vector2 size = font.MeasureString(text);
            // Scaling is applied before truncation. Width 101 at scale 2 moves the origin left by
            // 101, not by 100.
            Vector2 drawPosition = new Vector2(position.X - (int)(size.X / 2 * scale), position.Y - (int)(size.Y / 2 * scale));

            spriteBatch.DrawString(font, text, drawPosition, color, 0, Vector2.Zero, scale, SpriteEffects.None, 1.0f - position.Y / Constants.SCREEN_RECT.Height);

        }

        /// <summary>
        /// Write a Font in xna with an outline
        /// </summary>
        public static void DrawCenteredTextOutline(SpriteBatch spriteBatch, SpriteFont font,
            string text, Vector2 position, Color color, float scale, float outline)
        {
            // There are no null checks here. A null font throws on MeasureString, and null or
            // empty text is passed on to it.
            Vector2 measure = font.MeasureString(text);

            // Unlike DrawCenteredText, the offset is not rounded to whole pixels.
            Vector2 drawPosition = position - (measure / 2)*scale;

            // The outline width grows with the text, so outline 3 at scale 2 shifts each copy by 6
            // pixels.
            float localOutline = outline * scale;
            
            // The eight copies sit at the corners and edge midpoints of a square around the
            // position. Only this ring is drawn in the given color; the text itself must be drawn
            // afterwards by the caller.
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(localOutline, localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(localOutline, -localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(-localOutline, -localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(-localOutline, localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(0, localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(0, -localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(localOutline, 0), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, drawPosition + new Vector2(-localOutline, 0), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
        }

        public static void DrawTextOutline(SpriteBatch spriteBatch, SpriteFont font,
            string text, Vector2 position, Color color, float scale, float outline)
        {
            // Uses the same eight offsets as DrawCenteredTextOutline, but position is taken as the
            // text's top-left corner instead of its center.
            float localOutline = outline * scale;

            spriteBatch.DrawString(font, text, position + new Vector2(localOutline, localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(localOutline, -localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(-localOutline, -localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(-localOutline, localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(0, localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(0, -localOutline), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(localOutline, 0), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, text, position + new Vector2(-localOutline, 0), color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
        }
        #endregion
    }
}
