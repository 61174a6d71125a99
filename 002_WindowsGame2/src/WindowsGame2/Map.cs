/*
 * Holds the arena's grid of cell codes and seeds a few cells with fixed nonzero values. isBlocked
 * reports whether a pixel position falls in a nonzero cell, and ServerUpdate overwrites the whole
 * grid from a byte array of the same size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame2
{
	class Map
	{
		public int[,] map;                            ////the ground of  with two flor                  
		public static Texture2D mapSprite;
		public Map()
		{
			map = new int[Arena.Hight,Arena.Width];
			map[0,1] = 11;//obstacle   1
            map[1,2] = 11;//obstacle   1
			map[2,3] = 21;//obstacle   2
			map[3,3] = 22;//obstacle   2
			map[4,4] = 11;
			map[5,4] = 11;
            map[6, 6] = 31;					
            map[7, 6] = 21;					
			map[8,7] = 51;
			map[9,8] = 11;
			map[10,9] = 11;
            
			mapSprite = Game1.content.Load<Texture2D>("image\\patten");
		}

		public bool isBlocked(float x, float y)
		{
			bool yesOrNo = false;                     
			// Cells are 40 pixels, with the grid starting at (22, 23). For x = 102, y = 103 the
			// row is (103-23)/40 = 2 and the column is (102-22)/40 = 2.
			int hori = (int)((y - 23) / 40);       //which row
			int vert = (int)((x - 22) / 40);       //which line

			if(vert < Arena.Width && hori < Arena.Hight && map[hori, vert] > 0)
			{
				yesOrNo = true;
			}
			return yesOrNo;
		}
		public void update()
		{

		}
        public void ServerUpdate(Byte[,] newMap)
		{
			for(int i = 0; i < Arena.Hight; i++)
			{
				for(int j = 0; j < Arena.Width; j++)
				{
                    map[i, j] = newMap[i, j];
				}
			}
		}
	}
}
