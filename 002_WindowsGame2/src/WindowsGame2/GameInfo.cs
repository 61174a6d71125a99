/*
 * Loads the start and over button textures and draws both at fixed positions on the right of the
 * window. Each is clipped to an 80 by 60 source rectangle taken from the top-left of its texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame2
{
    class GameInfo
    {
        public Texture2D button_start, button_over;
        public Rectangle rectBegin, rectEnd;
        public Vector2 posBegin, posEnd;

        public GameInfo()
        {
            button_start = Game1.content.Load<Texture2D>("image\\start");
            button_over = Game1.content.Load<Texture2D>("image\\over");
            rectBegin = new Rectangle(0, 0, 80, 60);
            rectEnd = new Rectangle(0, 0, 80, 60);
            posBegin = new Vector2(676, 470);
            posEnd = new Vector2(676, 520);
        }

        /// <summary>
        /// Empty, because the buttons have no state to advance.
        /// </summary>
        public void update()
        {
            
        }

        public void draw()
        {
            Game1.foreGround.Begin();
            Game1.foreGround.Draw(button_start, posBegin, rectBegin, Color.White);
            Game1.foreGround.Draw(button_over, posEnd, rectEnd, Color.White);
            Game1.foreGround.End();
        }
    } 
}
