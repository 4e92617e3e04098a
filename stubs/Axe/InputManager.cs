// Replacement for the Axe library's InputManager: edge-triggered pad and key input for the controlling player.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace com.obmefen.axe
{
    /// <summary>
    /// Update keeps this frame's and last frame's state of the controlling player's pad and of the
    /// keyboard; a control is "triggered" when it is pressed now and was not last frame.
    /// </summary>
    public static class InputManager
    {
        public enum Action
        {
            CursorUp,
            CursorDown,
            CursorLeft,
            CursorRight,
            Ok,
            Back
        }

        /// <summary>How far the left stick or the left trigger must be pushed to count as pressed.</summary>
        private const float Threshold = 0.5f;

        private static GamePadState gamePadState;
        private static GamePadState lastGamePadState;
        private static KeyboardState keyboardState;
        private static KeyboardState lastKeyboardState;
        private static double vibrationLeft;

        public static PlayerIndex controllingPlayer { get; private set; }

        public static void Initialize()
        {
            controllingPlayer = PlayerIndex.One;
            gamePadState = GamePad.GetState(controllingPlayer);
            lastGamePadState = gamePadState;
            keyboardState = Keyboard.GetState();
            lastKeyboardState = keyboardState;
        }

        public static void Update(GameTime gameTime)
        {
            lastGamePadState = gamePadState;
            gamePadState = GamePad.GetState(controllingPlayer);
            lastKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            if (vibrationLeft > 0)
            {
                vibrationLeft -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (vibrationLeft <= 0)
                {
                    GamePad.SetVibration(controllingPlayer, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// Both states are taken from the new pad, so nothing already held on it counts as
        /// triggered.
        /// </summary>
        public static void setControllingPlayer(PlayerIndex playerIndex)
        {
            controllingPlayer = playerIndex;
            gamePadState = GamePad.GetState(playerIndex);
            lastGamePadState = gamePadState;
        }

        /// <summary>
        /// Runs one motor of the controlling pad (0 the left, low-frequency one; any other value
        /// the right) at the given strength for the given milliseconds.
        /// </summary>
        public static void setVibration(int motor, float strength, int milliseconds)
        {
            if (motor == 0)
            {
                GamePad.SetVibration(controllingPlayer, strength, 0f);
            }
            else
            {
                GamePad.SetVibration(controllingPlayer, 0f, strength);
            }
            vibrationLeft = milliseconds;
        }

        /// <summary>
        /// Cursor actions come from the D-pad or the left stick, Ok from A, Back from B or Back.
        /// </summary>
        public static bool IsActionTriggered(Action action)
        {
            switch (action)
            {
                case Action.CursorUp:
                    return IsGamePadDPadUpTriggered() || IsGamePadLeftStickUpTriggered();
                case Action.CursorDown:
                    return IsGamePadDPadDownTriggered() || IsGamePadLeftStickDownTriggered();
                case Action.CursorLeft:
                    return Triggered(gamePadState.DPad.Left, lastGamePadState.DPad.Left)
                        || Pushed(-gamePadState.ThumbSticks.Left.X, -lastGamePadState.ThumbSticks.Left.X);
                case Action.CursorRight:
                    return Triggered(gamePadState.DPad.Right, lastGamePadState.DPad.Right)
                        || Pushed(gamePadState.ThumbSticks.Left.X, lastGamePadState.ThumbSticks.Left.X);
                case Action.Ok:
                    return IsGamePadATriggered();
                case Action.Back:
                    return IsGamePadBTriggered() || IsGamePadBackTriggered();
            }
            return false;
        }

        public static bool IsKeyTriggered(Keys key)
        {
            return keyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key);
        }

        public static bool IsGamePadATriggered()
        {
            return Triggered(gamePadState.Buttons.A, lastGamePadState.Buttons.A);
        }

        public static bool IsGamePadBTriggered()
        {
            return Triggered(gamePadState.Buttons.B, lastGamePadState.Buttons.B);
        }

        public static bool IsGamePadXTriggered()
        {
            return Triggered(gamePadState.Buttons.X, lastGamePadState.Buttons.X);
        }

        public static bool IsGamePadYTriggered()
        {
            return Triggered(gamePadState.Buttons.Y, lastGamePadState.Buttons.Y);
        }

        public static bool IsGamePadBackTriggered()
        {
            return Triggered(gamePadState.Buttons.Back, lastGamePadState.Buttons.Back);
        }

        public static bool IsGamePadStartTriggered()
        {
            return Triggered(gamePadState.Buttons.Start, lastGamePadState.Buttons.Start);
        }

        public static bool IsGamePadDPadUpTriggered()
        {
            return Triggered(gamePadState.DPad.Up, lastGamePadState.DPad.Up);
        }

        public static bool IsGamePadDPadDownTriggered()
        {
            return Triggered(gamePadState.DPad.Down, lastGamePadState.DPad.Down);
        }

        public static bool IsGamePadLeftStickUpTriggered()
        {
            return Pushed(gamePadState.ThumbSticks.Left.Y, lastGamePadState.ThumbSticks.Left.Y);
        }

        public static bool IsGamePadLeftStickDownTriggered()
        {
            return Pushed(-gamePadState.ThumbSticks.Left.Y, -lastGamePadState.ThumbSticks.Left.Y);
        }

        public static bool IsGamePadLeftTriggerTriggered()
        {
            return Pushed(gamePadState.Triggers.Left, lastGamePadState.Triggers.Left);
        }

        private static bool Triggered(ButtonState now, ButtonState before)
        {
            return now == ButtonState.Pressed && before == ButtonState.Released;
        }

        /// <summary>An axis pushed past the threshold this frame and not last frame.</summary>
        private static bool Pushed(float now, float before)
        {
            return now > Threshold && !(before > Threshold);
        }
    }
}
