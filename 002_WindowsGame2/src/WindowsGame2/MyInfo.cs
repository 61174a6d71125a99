/*
 * Keeps the local player's item queue and a yellow counter, reads keys each frame to rotate or
 * spend items, and draws both on the HUD. Items enter a ten-slot ring through addArticle,
 * addressed by head and length. On Tab, update rotates the ring. On Q, W, E or Space, update pops
 * the head item through useArticle, writes it with a target code into byte 9 of
 * Connect.cToSCommand, then calls Connect.setKeyUpdating. draw walks the ring from head to paint
 * each item and the counter's last two digits. The state is static, so the constructor must run
 * before the static methods, and any new instance resets it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Client;

namespace WindowsGame2
{
    class MyInfo
    {
        public static Texture2D number;
        public static Vector2 yellow;
        public static Vector2 pos, num_pos, ten_pos;
        public static Rectangle num_rect, article_rect, yellow_rect;
        /// <summary>
        /// Ring buffer of item ids: the oldest item sits at head and the next free slot is (head +
        /// length) % 10; a slot of 0 means empty.
        /// </summary>
        public static int[] article;
        public static int head, length;
        bool tabUp;
        /// <summary>
        /// A byte, so it wraps to 0 after 255.
        /// </summary>
        static byte yellowBoy;
        /// <summary>
        /// One latch per key, in the order Q, W, E, Space; a key acts only on the frame it is first
        /// pressed.
        /// </summary>
        bool[] num;

        public MyInfo()
        {
            number = Game1.content.Load<Texture2D>("image\\number");
            yellow = new Vector2(30, 537);
            pos = new Vector2(0, 0);
            num_pos = new Vector2(95, 545);
            ten_pos = new Vector2(75, 545);
            num_rect = new Rectangle(0, 0, 20, 26);
            article_rect = new Rectangle(0, 0, 50, 50);
            yellow_rect = new Rectangle(0, 200, 50, 50);
            article = new int[10];
            head = 0;
            length = 0;
            tabUp = true;
            yellowBoy = 0;
            num = new bool[4];
        }

        public static void addArticle(int n)
        {
            // Id 0 marks an empty slot, so it is ignored; items added while all ten slots are full
            // are dropped.
            if (n != 0 && length < 10)
            {
                int t = (head + length) % 10;
                article[t] = n;
                length++;
            }
        }

        public static void addYellow()
        {
           
            yellowBoy += 1;
        }

        public static void useArticle(int toWhom)
        {
            if (length > 0)
            {
                int t = article[head];
                article[head] = 0;
                //此处实现物品道具的使用
                head = (head + 1) % 10;
                length -= 1;
                // The item code goes in from bit 1 up; bit 0 is cleared by the caller after this
                // returns.
                Connect.cToSCommand[9] += (byte)(Connect.picToByte(t) << 1);
            }
        }

        public void setYellow(byte newY)
        {
            yellowBoy = newY;
        }

        public void update()
        {
            KeyboardState ks = Keyboard.GetState();
            if (ks.IsKeyDown(Keys.Tab) && tabUp)
            {
                // Moves the head item to the tail, e.g. head 2, length 3: slot 2 goes to slot 5,
                // then head becomes 3. With all ten slots full, advancing head alone rotates the
                // ring.
                if (length < 10)
                {
                    int p = (head + length) % 10;
                    article[p] = article[head];
                    article[head] = 0;
                }
                head = (head + 1) % 10;
                tabUp = false;
            }
            if (ks.IsKeyUp(Keys.Tab))
            {
                tabUp = true;
            }
            if (ks.IsKeyDown(Keys.Q) && num[0])
            {
                useArticle(0);
                num[0] = false;
                // Clears bit 0, then sets bit 7 with the target in bits 5 and 6: 128 for target 0,
                // 160 for 1, 192 for 2.
                Connect.cToSCommand[9] &= 254;
                Connect.cToSCommand[9] += 128;
                Connect.setKeyUpdating();
            }
            if (ks.IsKeyUp(Keys.Q))
            {
                num[0] = true;
            }
            if (ks.IsKeyDown(Keys.W) && num[1])
            {
                useArticle(1);
                num[1] = false;
                Connect.cToSCommand[9] &= 254;
                Connect.cToSCommand[9] += 160;
                Connect.setKeyUpdating(); 
            }
            if (ks.IsKeyUp(Keys.W))
            {
                num[1] = true;
            }
            if (ks.IsKeyDown(Keys.E) && num[2])
            {
                useArticle(2);
                num[2] = false;
                Connect.cToSCommand[9] &= 254;
                Connect.cToSCommand[9] += 192; 
                Connect.setKeyUpdating();
            }
            if (ks.IsKeyUp(Keys.E))
            {
                num[2] = true;
            }
            if (ks.IsKeyDown(Keys.Space) && num[3])
            {
                useArticle(3);
                num[3] = false;
                Connect.cToSCommand[9] &= 254;
                // Space targets the player's own ID, shifted into the same bits 5 and 6.
                Connect.cToSCommand[9] += (byte)(128 + (Connect.getMyPlayerID() << 5));
                Connect.setKeyUpdating();
            }
            if (ks.IsKeyUp(Keys.Space))
            {
                num[3] = true;
            }
        }

        public void draw()
        {
            Game1.foreGround.Begin();
            Game1.foreGround.Draw(Article.articleSprite, yellow, yellow_rect, Color.White);
            // Splits the counter into ones and tens, e.g. 37 gives i = 7 and k = 3; 123 gives k =
            // 2, so the hundreds digit is not shown. The tens digit is skipped below 10.
            int i = yellowBoy % 10, k = -1;
            if (yellowBoy >= 10)
            {
                k = (yellowBoy - i) / 10 % 10;
            }
            num_rect.Y = 0;
            // The number texture holds the digits side by side, each 20 pixels wide.
            num_rect.X = i * 20;
            Game1.foreGround.Draw(number, num_pos, num_rect, Color.White);
            if (k >= 0)
            {
                num_rect.X = k * 20;
                Game1.foreGround.Draw(number, ten_pos, num_rect, Color.White);
            }
            int q = head;
            // Draws from head in queue order, 50 pixels apart, wrapping the index at 10.
            for (int j = 0; j < length; j++)
            {
                pos.X = 50 * j + 120;
                pos.Y = 535;
                if (article[q] == 1)
                {
                    Game1.foreGround.Draw(Article.iceSprite, pos, Article.iceRect, Color.White);
                }
                else if (article[q] == 2)
                {
                    Game1.foreGround.Draw(Article.kulouSprite, pos, Article.kulouRect, Color.White);
                }
                else if (article[q] == 3)
                {
                    Game1.foreGround.Draw(Article.chibangSprite, pos, Article.chibangRect, Color.White);
                }
                else if (article[q] == 4)
                {
                    Game1.foreGround.Draw(Article.slowshoeSprite, pos, Article.slowshoeRect, Color.White);
                }
                else
                {
                    article_rect.X = 0;
                    // Other ids take their row from the tens digit, e.g. 25 gives row (20 / 10 -
                    // 1) * 50 = 50.
                    article_rect.Y = ((article[q] - article[q] % 10) / 10 - 1) * 50;
                    Game1.foreGround.Draw(Article.articleSprite, pos, article_rect, Color.White);
                }
                q = (q + 1) % 10;
            }
            Game1.foreGround.End();
        }
    }
}
