// Stand-in for the XNA framework's input: the game window feeds the real key and mouse state into
// Keyboard and Mouse; a test may set it with Keyboard.SetKeys and Mouse.SetState. GamePad reports
// nothing pressed.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Only nine keys are named here, with XNA's codes. XNA's Keys names the whole keyboard.
    /// </summary>
    public enum Keys
    {
        Tab = 9, Space = 32, Left = 37, Up = 38, Right = 39, Down = 40, E = 69, Q = 81, W = 87
    }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        private readonly Keys[] keys;

        public KeyboardState(params Keys[] keys)
        {
            this.keys = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return keys != null && System.Array.IndexOf(keys, key) >= 0;
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }
    }

    public static class Keyboard
    {
        internal static readonly HashSet<Keys> pressed = new HashSet<Keys>();

        public static KeyboardState GetState()
        {
            lock (pressed)
                return new KeyboardState(new List<Keys>(pressed).ToArray());
        }

        public static void SetKeys(params Keys[] keys)
        {
            lock (pressed)
            {
                pressed.Clear();
                pressed.UnionWith(keys);
            }
        }
    }

    public struct MouseState
    {
        public int X { get; internal set; }

        public int Y { get; internal set; }

        public ButtonState LeftButton { get; internal set; }
    }

    public static class Mouse
    {
        private static MouseState state;

        public static MouseState GetState()
        {
            return state;
        }

        public static void SetState(int x, int y, bool leftPressed)
        {
            state = new MouseState { X = x, Y = y, LeftButton = leftPressed ? ButtonState.Pressed : ButtonState.Released };
        }
    }

    public struct GamePadButtons
    {
        public ButtonState Back { get { return ButtonState.Released; } }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get { return new GamePadButtons(); } }
    }

    /// <summary>
    /// Every player's Back button always reads Released in this stub, where XNA reports the
    /// connected controller.
    /// </summary>
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState();
        }
    }
}
