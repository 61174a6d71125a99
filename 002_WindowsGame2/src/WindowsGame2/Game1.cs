using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Client;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public static GraphicsDeviceManager graphics;

        public static ContentManager content;
        private AudioEngine m_AudioEngine;
        private WaveBank m_WaveBank;
        private SoundBank m_SoundBank;

        private Cue m_KaboomCue;

        public static SpriteBatch backGround;

        public static Rectangle backGroundRect;

        public static Texture2D backGroundSprit;

        public static SpriteBatch foreGround;

        private Arena arena;

        private MyInfo my_info;

        private GameInfo game_info;

        private OtherInfo other_info;

        public Texture2D mouse;

        public Rectangle mouse_rect;

        public Vector2 mouse_pos;

        public static bool begin;

        public static Texture2D nameSprit;

        public static Rectangle nameRect;

        public static Vector2 namePos;

        public static bool allowed;

        public static bool music;

        public static Texture2D readySprit;

        public static Rectangle readyRect;

        public static Vector2 readyPos;

        public static bool ready;

        public Game1()
        {
            // The content root is not set, so paths such as "image\\article" resolve against the
            // working directory.
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);
            graphics.PreferredBackBufferHeight = 600;
            graphics.PreferredBackBufferWidth = 800;
            mouse_rect = new Rectangle(0, 0, 33, 33);
            mouse_pos = new Vector2(0, 0);
            nameRect = new Rectangle(10, 10, 550, 200);
            namePos = new Vector2(60, 50);
            readyRect = new Rectangle(0, 0, 200, 80);
            readyPos = new Vector2(200, 350);
            begin = false;
            allowed = true;
            music = false;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {

            game_info = new GameInfo();

            arena = new Arena();

            my_info = new MyInfo();

            other_info = new OtherInfo();

            m_AudioEngine = new AudioEngine("ai.xgs");
            m_WaveBank = new WaveBank(m_AudioEngine, "Wave Bank.xwb");
            m_SoundBank = new SoundBank(m_AudioEngine, "Sound Bank.xsb");

            m_KaboomCue = m_SoundBank.GetCue("ai");
            
            ParseCommand.setArena(arena);

            // Networking and command parsing run on their own threads, so the game loop never
            // blocks on sockets.
            ThreadStart mystart = new ThreadStart(Client.Connect.ConnectServer);
            Thread ct = new Thread(mystart);

            ThreadStart mystart1 = new ThreadStart(ParseCommand.ParseText);
            Thread pt = new Thread(mystart1);

            ct.Start();

            pt.Start();

            base.Initialize();
        }
        /// <summary>
        /// Load your graphics content.  If loadAllContent is true, you should
        /// load content from both ResourceManagementMode pools.  Otherwise, just
        /// load ResourceManagementMode.Manual content.
        /// </summary>
        /// <param name="loadAllContent">Which type of content to load.</param>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            if (loadAllContent)
            {
                backGroundRect = new Rectangle(0, 0, 800, 600);
                backGroundSprit = content.Load<Texture2D>("image\\moban");
                backGround = new SpriteBatch(graphics.GraphicsDevice);
                foreGround = new SpriteBatch(graphics.GraphicsDevice);
                nameSprit = content.Load<Texture2D>("image\\name");
                readySprit = content.Load<Texture2D>("image\\ready");
                mouse = content.Load<Texture2D>("image\\hand");
            }
        }
        /// <summary>
        /// Unload your graphics content. If unloadAllContent is true, you should
        /// unload content from both ResourceManagementMode pools.  Otherwise, just
        /// unload ResourceManagementMode.Manual content.  Manual content will get
        /// Disposed by the GraphicsDevice during a Reset.
        /// </summary>
        /// <param name="unloadAllContent">Which type of content to unload.</param>
        protected override void UnloadGraphicsContent(bool unloadAllContent)
        {
            if (unloadAllContent == true)
            {
                content.Unload();
            }
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
  
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();
            
            MouseState mouse_state = Mouse.GetState();
            mouse_pos.X = mouse_state.X; 
            mouse_pos.Y = mouse_state.Y;
            // These are hard-coded button areas on the 800x600 background: the lower one exits and
            // the upper one starts the match.
            if ((685 < mouse_pos.X) && (mouse_pos.X < 750))
            {
                if ((535 < mouse_pos.Y) && (mouse_pos.Y < 560))
                {
                    if (mouse_state.LeftButton == ButtonState.Pressed)
                    {
                        this.Exit();
                    }
                }
                if ((480 < mouse_pos.Y) && (mouse_pos.Y < 515))
                {
                    if (mouse_state.LeftButton == ButtonState.Pressed)
                    {
                        begin = true;
                        music = true;
                    }
                }
            }

            game_info.update();
            
            other_info.update();

            // allowed can be cleared via setAllowed to stop the play updates and drawing.
            if (begin && allowed)
            {
                my_info.update();
                arena.update();
            }

            // Promotes keyUpdate from 1 to 2 once per frame; the send loop in Connect waits for 2
            // before it sends.
            if (Client.Connect.isKeyUpdating())
            {
                Client.Connect.setKeyUpdated();
            }

            base.Update(gameTime);
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            backGround.Begin();
            backGround.Draw(backGroundSprit, backGroundRect, Color.White);
            
            if (begin == false)
            {
                backGround.Draw(nameSprit, namePos, nameRect, Color.White);
                backGround.Draw(readySprit, readyPos, readyRect, Color.White);
            }

            backGround.End();

            game_info.draw();

            other_info.draw();

            // The arena is drawn after the background and info panels, and the mouse is drawn last
            // so it stays on top.
            if (begin && allowed)
            {
                my_info.draw();

                arena.draw();
            }
            
            foreGround.Begin();
            foreGround.Draw(mouse, mouse_pos, mouse_rect, Color.White);
            foreGround.End();

            base.Draw(gameTime);
        }

        public static void setAllowed(bool a)
        {
            allowed = a;
        }
    } 
}
