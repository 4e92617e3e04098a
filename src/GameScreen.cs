using Microsoft.Xna.Framework;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// A layer of the screen stack that ScreenManager updates, draws and routes input to. A screen
    /// is active until it is covered or exits; exiting runs transitionOffTween and then removes it.
    /// </summary>
    public abstract class GameScreen
    {
        public ScreenManager ScreenManager { get; set; }
        public ScreenState ScreenState { get; protected set; }
        public bool IsPopup { get; protected set; }
        public bool IsExiting { get; set; }
        public bool DrawGameLogo { get; set; }

        /// <summary>
        /// Slides the screen down by its Value while it transitions off.
        /// </summary>
        public Tween transitionOffTween = new Tween(0, Constants.SCREEN_RECT.Height, 0.25f, new Function(Function.In));

        bool otherScreenHasFocus;

        public GameScreen()
        {
            ScreenState = ScreenState.TransitionOn;
            DrawGameLogo = true;
        }

        /// <summary>
        /// True while the screen is on and no screen above it has taken the focus.
        /// </summary>
        public bool IsActive
        {
            get { return !otherScreenHasFocus && (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active); }
        }

        public virtual void LoadContent() { }
        public virtual void UnloadContent() { }
        public virtual void HandleInput() { }
        public virtual void Draw(GameTime gameTime) { }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;
            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                transitionOffTween.Update(gameTime);
                if (transitionOffTween.IsComplete())
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else
            {
                transitionOffTween.Reset();
                ScreenState = coveredByOtherScreen ? ScreenState.Hidden : ScreenState.Active;
            }
        }

        /// <summary>
        /// Starts the transition off; the screen leaves the stack when it completes.
        /// </summary>
        public void ExitScreen()
        {
            IsExiting = true;
        }
    }
}
