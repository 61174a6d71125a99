// Stand-in for the XNA framework's Game, GraphicsDeviceManager and value types: only the members
// that WindowsGame2 calls. The window is a Windows Forms form that shows the GraphicsDevice's back
// buffer; Update and Draw run on a timer about 60 times a second.
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only the members WindowsGame2 calls exist here, so any other XNA member it used would fail
    /// to compile rather than run.
    /// </summary>
    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Unlike XNA's GameTime, which carries elapsed and total game time, this one carries no time
    /// at all.
    /// </summary>
    public class GameTime
    {
    }

    public class GraphicsDeviceManager
    {
        private GraphicsDevice device;

        public int PreferredBackBufferWidth = 800;

        public int PreferredBackBufferHeight = 600;

        public GraphicsDeviceManager(Game game)
        {
            game.graphicsManager = this;
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                if (device == null)
                    device = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
                return device;
            }
        }
    }

    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphicsManager;

        private GameForm form;

        private bool exiting;

        public IServiceProvider Services { get; } = new ServiceContainer();

        /// <summary>
        /// Update and Draw run once per Windows Forms timer tick, always with the same empty
        /// GameTime. XNA's default fixed-step loop instead runs extra Updates to catch up when
        /// frames run late.
        /// </summary>
        public void Run()
        {
            form = new GameForm(this);
            Initialize();
            GameTime time = new GameTime();
            Timer timer = new Timer { Interval = 16 };
            timer.Tick += (sender, e) =>
            {
                Update(time);
                Draw(time);
                form.Invalidate();
            };
            timer.Start();
            if (!exiting)
                Application.Run(form);
            timer.Stop();
            UnloadGraphicsContent(true);
        }

        public void Exit()
        {
            exiting = true;
            if (form != null)
                form.Close();
        }

        protected virtual void Initialize()
        {
            LoadGraphicsContent(true);
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent)
        {
        }

        protected virtual void UnloadGraphicsContent(bool unloadAllContent)
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            if (form != null)
                form.Dispose();
        }

        // The window: shows the back buffer and keeps the real key and mouse state.
        private class GameForm : Form
        {
            private readonly Game game;

            public GameForm(Game game)
            {
                this.game = game;
                Text = game.GetType().Name;
                FormBorderStyle = FormBorderStyle.FixedSingle;
                ClientSize = new System.Drawing.Size(game.graphicsManager.PreferredBackBufferWidth,
                                                     game.graphicsManager.PreferredBackBufferHeight);
                DoubleBuffered = true;
                KeyDown += (sender, e) => Keyboard.pressed.Add((Keys)e.KeyCode);
                KeyUp += (sender, e) => Keyboard.pressed.Remove((Keys)e.KeyCode);
                MouseMove += (sender, e) => Mouse.SetState(e.X, e.Y, Mouse.GetState().LeftButton == ButtonState.Pressed);
                MouseDown += (sender, e) => Mouse.SetState(e.X, e.Y, e.Button == MouseButtons.Left);
                MouseUp += (sender, e) => Mouse.SetState(e.X, e.Y, false);
            }

            protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
            {
                return true;
            }

            protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
            {
                return false;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.DrawImage(game.graphicsManager.GraphicsDevice.backBuffer, 0, 0);
            }
        }
    }
}
