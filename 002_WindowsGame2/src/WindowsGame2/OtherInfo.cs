/*
 * Draws the side panel for three player slots. For each slot that has arrived, it shows a head
 * sprite, a star when the slot is ready, an icon, and a count of yellow pickups. All state is
 * static, so the static setters called from elsewhere, such as ParseCommand raising a count,
 * change what the next draw shows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame2
{
    class OtherInfo
    {
        public static Texture2D starSprit;
        public static Rectangle starRect;
        private static Vector2[] starPos;
        private static Rectangle head, yellow_rect, num_rect;
		private static Vector2[] pos;
        private static Vector2[] yellow, one_pos, ten_pos;
        /// <summary>
        /// One byte per slot, raised by addYellowNumber. In C#'s default unchecked context,
        /// incrementing a byte wraps it from 255 back to 0.
        /// </summary>
        public static byte[] yellow_number;
        private static bool[] arrive;
        private static bool[] ready;

        /// <summary>
        /// Must run before draw or any static setter, because it allocates the arrays they index.
        /// Creating a second instance resets every count and flag for all users.
        /// </summary>
        public OtherInfo()
        {
            starSprit = Game1.content.Load<Texture2D>("image\\star");
            starRect = new Rectangle(0, 0, 50, 50);
            starPos = new Vector2[3];
            starPos[0] = new Vector2(730, 50);
            starPos[1] = new Vector2(730, 180);
            starPos[2] = new Vector2(730, 310);

            head = new Rectangle(0, 400, 66, 80);//the head of players
			pos = new Vector2[3];
            pos[0] = new Vector2(660, 35);
            pos[1] = new Vector2(660, 165);
            pos[2] = new Vector2(660, 295);
            yellow_rect = new Rectangle(0, 200, 50, 50);//the yellow boys 
            yellow = new Vector2[3];
            yellow[0] = new Vector2(665, 85);
            yellow[1] = new Vector2(665, 215);
            yellow[2] = new Vector2(665, 345);

            yellow_number = new byte[3];
            yellow_number[0] = 0;
            yellow_number[1] = 0;
            yellow_number[2] = 0;

            num_rect = new Rectangle(0, 0, 20, 26);//the number of the yellow boy
            one_pos = new Vector2[3];
            one_pos[0] = new Vector2(735, 95);
            one_pos[1] = new Vector2(735, 225);
            one_pos[2] = new Vector2(735, 355);
            ten_pos = new Vector2[3];
            ten_pos[0] = new Vector2(715, 95);
            ten_pos[1] = new Vector2(715, 225);
            ten_pos[2] = new Vector2(715, 355);

            arrive = new bool[3];
            arrive[0] = false;
            arrive[1] = false;
            arrive[2] = false;

            ready = new bool[3];
            ready[0] = false;
            ready[1] = false;
            ready[2] = false;

        }

        /// <summary>
        /// playerNumber indexes three-slot arrays, so only 0 to 2 are valid. ParseCommand passes a
        /// player's ID here directly.
        /// </summary>
        public static void addYellowNumber(int playerNumber)
        {
            yellow_number[playerNumber]++;
        }

        public static void setReady(int playerNumber)
        {
            ready[playerNumber] = true;
        }

        /// <summary>
        /// Arriving also marks the slot ready, so the star appears together with the head on the
        /// next draw.
        /// </summary>
        public static void setArrived(int playerNumber)
        {
            arrive[playerNumber] = true;
            ready[playerNumber] = true;
        }

        public void update()
        {

        }

        /// <summary>
        /// Each slot gets its own Begin/End pair on the foreground batch. Slot 0 uses the yellow
        /// sheet, slot 1 blue and slot 2 green, and the head rectangle (0, 400, 66, 80) picks the
        /// same frame from each sheet.
        /// </summary>
        public void draw()
        {
            if (arrive[0] == true)
            {
                Game1.foreGround.Begin();
                Game1.foreGround.Draw(Player.playerSprit_yellow, pos[0], head, Color.White);
                if (ready[0] == true)
                {
                    Game1.foreGround.Draw(starSprit, starPos[0], starRect, Color.White);
                }
                Game1.foreGround.Draw(Article.articleSprite, yellow[0], yellow_rect, Color.White);
                drawNumber(yellow_number[0], 0);
                Game1.foreGround.End();
            }

            if (arrive[1] == true)
            {
                Game1.foreGround.Begin();
                Game1.foreGround.Draw(Player.playerSprit_blue, pos[1], head, Color.White);
                if (ready[1] == true)
                {
                    Game1.foreGround.Draw(starSprit, starPos[1], starRect, Color.White);
                }
                Game1.foreGround.Draw(Article.articleSprite, yellow[1], yellow_rect, Color.White);
                drawNumber(yellow_number[1], 1);
                Game1.foreGround.End();
            }

            if (arrive[2] == true)
            {
                Game1.foreGround.Begin();
                Game1.foreGround.Draw(Player.playerSprit_green, pos[2], head, Color.White);
                if (ready[2] == true)
                {
                    Game1.foreGround.Draw(starSprit, starPos[2], starRect, Color.White);
                }
                Game1.foreGround.Draw(Article.articleSprite, yellow[2], yellow_rect, Color.White);
                drawNumber(yellow_number[2], 2);
                Game1.foreGround.End();
            }
        }

        /// <summary>
        /// Splits the count into digits and draws each one by sliding the 20-pixel-wide source
        /// rectangle across MyInfo.number. For 37: one = 7 (X = 140) is drawn at one_pos and ten =
        /// 3 (X = 60) at ten_pos. For counts under 10, ten stays -1 and only one digit is drawn.
        /// </summary>
        private static void drawNumber(int yellowBoy, int playerNum)
        {
            int one = yellowBoy % 10;
            int ten = -1;
            if (yellowBoy >= 10)
            {
                ten = (yellowBoy - one) / 10;
            }

            // num_rect is shared static state, so its X is set right before every digit is drawn.
            num_rect.X = one * 20;
            Game1.foreGround.Draw(MyInfo.number, one_pos[playerNum], num_rect, Color.White);

            if (ten >= 0)
            {
                num_rect.X = ten * 20;
                Game1.foreGround.Draw(MyInfo.number, ten_pos[playerNum], num_rect, Color.White);
            }
        }
    }
}
