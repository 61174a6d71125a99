/*
 * Holds the 12-row by 15-column field: a Map of tiles, an Article grid of items and up to four
 * players. update advances the map, the item animation and the first two players. draw walks the
 * grid row by row and paints each cell's item, tile and any player standing there, so lower rows
 * cover upper ones. When the local player takes an item, check writes the cell into bytes 9 and 10
 * of Connect's outgoing command.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Client;

namespace WindowsGame2
{
    class Arena
    {
        /// <summary>
        /// Arrays are indexed [row, column], so Width bounds the second index.
        /// </summary>
        public static int Width = 15;

        public static int Hight = 12;

        public Player[] playerArray = new Player[4];

        public Map map;

        public Article article;

        /// <summary>
        /// Starts at Connect.currentPlayerNum and grows with each addPlayer call.
        /// </summary>
        private int currentPlayerNum;

        /// <summary>
        /// Item value remembered by setMap and handed to MyInfo by check.
        /// </summary>
        private int theArticle;

        private bool mapUpdate;

        public Arena()
        {
            map = new Map();
            article = new Article();

            for (int i = 0; i < Client.Connect.currentPlayerNum; i++)
            {
                playerArray[i] = new Player(this,(byte) i);
            }

            currentPlayerNum = Client.Connect.currentPlayerNum;
        }

        public void addPlayer(byte playerNum)
        {
            playerArray[playerNum] = new Player(this, playerNum);
            currentPlayerNum++;
        }

        /// <summary>
        /// Values above 50 are always cleared; values 1 to 50 are cleared and remembered only while
        /// MyInfo.length is below 10.
        /// </summary>
        public void setMap(int x, int y)
        {
            if (article.article[x, y] > 50)
            {
                article.article[x, y] = 0;
            }
            else if ((article.article[x, y] > 0) && (MyInfo.length < 10))
            {
                theArticle = article.article[x, y];
                article.article[x, y] = 0;
            }
        }

        /// <summary>
        /// Acts only for the local player's ID: it clears the eatingMask bits of byte 9 and adds 1,
        /// and for items 1 to 50 it also adds theArticle to MyInfo.
        /// </summary>
        public void check(int x,int y,int number)
        {
            if (article.article[x, y] > 50)
            {
                if (number == Client.Connect.getMyPlayerID())
                {
                    mapUpdate = true;
                    Client.Connect.cToSCommand[9] = (byte)(Client.Connect.cToSCommand[9] & (255 - ParseCommand.eatingMask));
                    Client.Connect.cToSCommand[9] += 1;     
                }
            }
            else if ((article.article[x, y] > 0) && (MyInfo.length < 10))
            {
                if (number == Client.Connect.getMyPlayerID())
                {
                    MyInfo.addArticle(theArticle);
                    mapUpdate = true;
                    Client.Connect.cToSCommand[9] = (byte)(Client.Connect.cToSCommand[9] & (255 - ParseCommand.eatingMask));
                    Client.Connect.cToSCommand[9] += 1;     
                }
            }
            if (mapUpdate)
            {
                // Row goes in the high nibble and column in the low nibble, so row 3, column 8
                // gives 56. setKeyUpdating then starts the send handshake.
                Client.Connect.cToSCommand[10] = (byte)(x << 4);
                Client.Connect.cToSCommand[10] += (byte)y;
                Client.Connect.setKeyUpdating();
                mapUpdate = false;
            }
        }

        public void update()
        {

            map.update();
            
            article.update();
            
            for (int i = 0; i<2 ; i++)
            {
                playerArray[i].update();
            }
        }
        
        public void draw()
        {
            Game1.foreGround.Begin();

            Vector2 vectorArticle = new Vector2(0, 0);   //地图元素的位置
            Vector2 vectorArena = new Vector2(0, 0);   //地图位置
            // Tiles are 40 wide and 80 tall and are drawn 40 pixels above their cell.
            Rectangle rectangleMap = new Rectangle(0, 0, 40, 80);   //地图元素的矩形区域
            for (int i = 0; i < Hight; i++)
            {
                vectorArena.Y = i * 40+30;
                for (int j = 0; j < Width; j++)
                {
                    vectorArena.X = j * 40+30;

                    if (article.article[i, j] > 50)
                    {
                        article.draw(i, j, true);
                    }
                    else if (article.article[i, j] > 0)
                    {
                        article.draw(i, j, false);
                    }

                    if (map.map[i, j] > 0)     //如果不为0 画出地图元素
                    {
                        // The units digit picks the sheet column and the tens digit the row, both
                        // one-based, so 23 selects x 80, y 80.
                        rectangleMap.X = (map.map[i, j] % 10 - 1) * 40;
                        rectangleMap.Y = ((map.map[i, j] - map.map[i, j] % 10) / 10 - 1) * 80;
                        vectorArticle.X = vectorArena.X;
                        vectorArticle.Y = vectorArena.Y - 40;
                        Game1.foreGround.Draw(Map.mapSprite, vectorArticle, rectangleMap, Color.White);
                    }

                    // A player is drawn when lineAndRow.X matches the row and Y the column.
                    for (int k = 0; k < Client.Connect.currentPlayers ; k++)
                    {
                        if ((playerArray[k].lineAndRow.X == i) && (playerArray[k].lineAndRow.Y == j))
                        {
                            playerArray[k].draw();
                        }
                    }                       
                    
                }
            }
 
            Game1.foreGround.End();
        }
        public Article getArticleRef()
        {
            return article;
        }
        public void removeArticle(int x, int y)
        {
            article.article[x, y] = 0; 
        }
    }
}
