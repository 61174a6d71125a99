/*
 * Stores the item on each grid cell and draws it with a shared animation. Value 0 is empty, and 1
 * to 4 each use their own sprite. Other values up to 50 choose a row of the article sheet by their
 * tens digit, and values above 50 animate through four frames of that sheet. The static use
 * methods apply an item's effect to a Player through its setters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame2
{
    class Article 
    {
	   /// <summary>
	   /// Indexed [row, column] with Arena.Hight rows and Arena.Width columns.
	   /// </summary>
	   public int[,] article;

       /// <summary>
       /// Textures are static and reloaded on every construction through Game1.content.
       /// </summary>
       public static Texture2D articleSprite;

       public Vector2 articlePos;

       public Rectangle articleRect;

       public static Texture2D iceSprite;

       public static Rectangle iceRect;

       public static Texture2D kulouSprite;

       public static Rectangle kulouRect;

       public static Texture2D chibangSprite;

       public static Rectangle chibangRect;

       public static Texture2D slowshoeSprite;

       public static Rectangle slowshoeRect;

       /// <summary>
       /// The parity of frame drives jump; delay counts update calls between animation steps.
       /// </summary>
       public byte frame;

       public int delay;

       /// <summary>
       /// Vertical offset of 0 or 2 pixels added to non-animated items so they bob.
       /// </summary>
       public int jump;

       /// <summary>
       /// Column 0 to 3 of the article sheet, used for values above 50.
       /// </summary>
       public int yellowFrame;

       public Article()
       {
           article = new int[Arena.Hight, Arena.Width];
           
           // Fixed starting layout; cell [2, 9] is written twice and keeps the later value, 31.
           article[1, 0] = 1;
           article[3, 8] = 2;
           article[9, 5] = 3;
           article[4, 9] = 4;
           article[7, 11] = 51;
           article[9, 9] = 51;
           article[3, 3] = 51;
           article[5, 4] = 51;
           article[9, 10] = 51;
           article[4, 7] = 51;
           article[7, 10] = 51;
           article[2, 9] = 51;
           article[4, 3] = 51;
           article[11, 4] = 51;
           article[10, 10] = 31;
           article[9, 3] = 11;
           article[6, 4] = 21;
           article[9, 1] = 31;
           article[4, 6] = 11;
           article[7, 1] = 21;
           article[2, 9] = 31;
           article[4, 10] = 21;
           article[1, 4] = 31;
           article[1, 10] = 31;
           article[1, 9] = 31;
           article[1, 6] = 31;
           
           articleSprite = Game1.content.Load<Texture2D>("image\\article");
		   // Y is recomputed on each draw from the cell value; X is 0 for static items and follows
		   // yellowFrame for animated ones.
		   articleRect = new Rectangle(0, 0, 50, 50);
           
           iceSprite = Game1.content.Load<Texture2D>("image\\bingkuai");
           iceRect = new Rectangle(5, 5, 50, 50);
           
           kulouSprite = Game1.content.Load<Texture2D>("image\\kulou");
           kulouRect = new Rectangle(0,0,50,50);
           
           chibangSprite = Game1.content.Load<Texture2D>("image\\chibang");
           chibangRect = new Rectangle(0, 0, 50, 50);

           slowshoeSprite = Game1.content.Load<Texture2D>("image\\jiansu");
           slowshoeRect = new Rectangle(1, 0, 38, 50);

           articlePos = new Vector2(0.0f,0.0f);
           
           frame = 0;

           delay = 0;

           jump = 0;

           yellowFrame = 0;

       }
       /// <summary>
       /// Zeroes both speeds and sets status 1 and KulouEffect 1.
       /// </summary>
       public static void useIce(Player p)
       {
           p.setSpeedH(0);
           p.setSpeedV(0);
           p.setStatus(1);
           p.setKulouEffect(1);
       }
       public static void useAngle()
       { 
           
       }
       /// <summary>
       /// Status 0 with speed value 1; useMedi and useFastShoe do the same with 3 and 4.
       /// </summary>
       public static void useSlowShoe(Player p)
       {
           p.setStatus(0);
           p.setSpeedValue(1);
           p.setKulouEffect(1);
       }
       public static void useFastShoe(Player p)
       {
           p.setStatus(0);
           p.setSpeedValue(4);
           p.setKulouEffect(1);

       }
       public static void useMedi(Player p)
       {
           p.setStatus(0);
           p.setSpeedValue(3);
           p.setKulouEffect(1);
       }
       public static void useYin(Player p)
       {
           p.setStatus(2);
           p.setKulouEffect(1);
       }
       /// <summary>
       /// The only use method that passes -1 to setKulouEffect.
       /// </summary>
       public static void useKulou(Player p)
       {
           p.setStatus(3);
           p.setKulouEffect(-1);
       }
       public void update( )
       {
           
		   // Advances one call in nine: at 0, delay resets to 8 and the next eight calls only
		   // count down. Each step flips jump between 2 and 0 and cycles yellowFrame 0, 1, 2, 3.
		   if (delay == 0)
		   {
			   delay =8 ;
			   frame ++;
               if ((frame & 1) != 0)
               {
                   jump = 2;
               }
               else 
               {
                   jump = 0;
               }
  
               yellowFrame ++ ;
               if (yellowFrame == 4)
               {
                   yellowFrame = 0;
               }
		    }  
		    else
		    {
                delay-- ;
		    }
       }
       /// <summary>
       /// x is the row and y the column, so row 2, column 3 draws most items at (145, 100 + jump).
       /// </summary>
       public void draw(int x,int y,bool isYellow)
       {
           if (!isYellow)
           {
               articleRect.X = 0;
               if (article[x, y] == 1)
               {
                   articlePos.X = y * 40 + 25;
                   articlePos.Y = x * 40 + 20+jump;
                   Game1.foreGround.Draw(iceSprite, articlePos, iceRect, Color.White);
               }
               else
               {
                   if (article[x, y] == 2)
                   {
                       articlePos.X = y * 40 + 25;
                       articlePos.Y = x * 40 + 20+jump;
                       Game1.foreGround.Draw(kulouSprite, articlePos, kulouRect, Color.White);
                   }
                   else
                   {
                       if (article[x, y] == 3)
                       {
                           articlePos.X = y * 40 + 25;
                           articlePos.Y = x * 40 + 20+jump;
                           Game1.foreGround.Draw(chibangSprite, articlePos, chibangRect, Color.White);
                       }
                       else
                       {
                           if (article[x, y] == 4)
                           {
                               // Slow-shoe items use offsets of 30 and 21 to fit their narrower
                               // 38-pixel rectangle.
                               articlePos.X = y * 40+30;
                               articlePos.Y = x * 40 +21+jump;
                               Game1.foreGround.Draw(slowshoeSprite, articlePos, slowshoeRect, Color.White);
                           }
                           else
                           {
                               articlePos.X = y * 40 + 25;
                               articlePos.Y = x * 40 + 20+jump;
                               // The tens digit picks the sheet row: 21 gives (20/10 - 1) * 50 =
                               // 50, and 31 gives 100.
                               articleRect.Y = ((article[x, y] - article[x, y] % 10) / 10 - 1) * 50;
                               Game1.foreGround.Draw(articleSprite, articlePos, articleRect, Color.White);
                           }
                       }
                   }

               }
            }
            else if (isYellow)
            { 
                  // Animated items take their column from yellowFrame and get no jump; 51 gives
                  // row (50/10 - 1) * 50 = 200.
                  articleRect.X = yellowFrame * 50;
                  articleRect.Y = ((article[x, y] - article[x, y] % 10)/10-1) * 50;
                  articlePos.X = y * 40 + 25;
                  articlePos.Y = x * 40 + 20;
                  Game1.foreGround.Draw(articleSprite, articlePos, articleRect, Color.White);
            }  
       }
    }
}
