/*
 * Moves selectedEntry through MenuEntries with wrap-around, passes Ok to OnSelectEntry and exits
 * the screen on Back. Update copies the transition-off tween into offset.Y and updates every
 * entry, telling only the selected one on an active screen that it is selected. Subclasses fill
 * MenuEntries and may override OnSelectMove and OnSelectEntry.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// A screen holding a list of MenuEntry items: the cursor moves through them, Ok selects the
    /// current one and Back leaves the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        public int selectedEntry = 0;
        /// <summary>
        /// Added to every entry's position when it draws.
        /// </summary>
        public Vector2 offset = Vector2.Zero;

        public List<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].OnSelectEntry();
        }

        public virtual void OnSelectMove(int entryIndex)
        {
        }

        public override void HandleInput()
        {
            if (InputManager.IsActionTriggered(InputManager.Action.CursorUp))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                // Wraps around: with three entries, Up from 0 gives 2, and Down from 2 (below)
                // gives 0.
                selectedEntry = selectedEntry > 0 ? selectedEntry - 1 : menuEntries.Count - 1;
                OnSelectMove(selectedEntry);
            }
            if (InputManager.IsActionTriggered(InputManager.Action.CursorDown))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                selectedEntry = selectedEntry < menuEntries.Count - 1 ? selectedEntry + 1 : 0;
                OnSelectMove(selectedEntry);
            }
            // If Ok and Back trigger in the same frame, only Ok is acted on.
            if (InputManager.IsActionTriggered(InputManager.Action.Ok))
            {
                OnSelectEntry(selectedEntry);
            }
            else if (InputManager.IsActionTriggered(InputManager.Action.Back))
            {
                ExitScreen();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Entries add offset to their position when they draw, so the whole menu slides with
            // the screen's transition-off tween.
            offset.Y = transitionOffTween.Value;
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Every entry is updated each frame, but only the selected one on an active screen
                // is told that it is selected.
                menuEntries[i].Update(this, IsActive && i == selectedEntry, gameTime);
            }
        }
    }
}
