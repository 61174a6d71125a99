/*
 * Represents one of four players. It registers itself in the arena's player array and starts in
 * the corner chosen by its number. Each frame it reads the arrow keys (local player only),
 * advances a walking animation, moves, resolves collisions with the map and the play-field edges,
 * and reports its grid cell to the arena. When the local player's facing or moving state changes,
 * it writes direction, position and speeds into Connect's outgoing command. ParseCommand instead
 * sets status, direction, position and speed for remote players.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Client;

namespace WindowsGame2
{
	class Player
	{
        private Arena myArena;
        private byte player_number;              //the number of player

		public Vector2 position;                 ////record the position of the player               
		/// <summary>
		/// X holds the grid row and Y the column, both recomputed from the pixel position each
		/// frame.
		/// </summary>
		public Vector2 lineAndRow;               ////record the position of the map    

		/// <summary>
		/// speed is the magnitude the arrow keys apply. horizSpeed and vertSpeed are the signed
		/// pixel steps per frame, and ParseCommand also sets them directly.
		/// </summary>
		private byte speed;                         //speed                
		private int horizSpeed, vertSpeed;                      

		/// <summary>
		/// Status 1 blocks new movement and draws an ice overlay, 2 switches to the yin sheet, and
		/// 3 flips the facing in update.
		/// </summary>
		private byte status;                        ////the status of the player                
		/// <summary>
		/// 0 is up, 1 down, 2 left and 3 right. The value also selects the sprite row.
		/// </summary>
		private byte direction = 1;                 //direction             

        /// <summary>
        /// Multiplies every movement step and its undo. 1 leaves motion unchanged.
        /// </summary>
        private int kulouEffect = 1;
        /// <summary>
        /// Last frame's values, compared at the end of UpdateSprite to decide whether an update is
        /// sent.
        /// </summary>
        private int oldDirection = 0;
        private bool isMoving = false;
        private bool oldMove = false;

        private byte horizSpeedRecord = 0;
        private byte vertSpeedRecord = 0;
        private byte directionRecord = 0;

        /// <summary>
        /// These static textures load when the class is first used, so Game1.content must be ready
        /// before the first Player is created.
        /// </summary>
        public static Texture2D playerSprit_red = Game1.content.Load<Texture2D>("image\\master_red");
        public static Texture2D playerSprit_blue = Game1.content.Load<Texture2D>("image\\master_blue");
        public static Texture2D playerSprit_yellow = Game1.content.Load<Texture2D>("image\\master_yellow");
        public static Texture2D playerSprit_green = Game1.content.Load<Texture2D>("image\\master_green");
        public static Texture2D playerSprit_red_yin = Game1.content.Load<Texture2D>("image\\red_yin");
        public static Texture2D playerSprit_blue_yin = Game1.content.Load<Texture2D>("image\\blue_yin");
        public static Texture2D playerSprit_yellow_yin = Game1.content.Load<Texture2D>("image\\yellow_yin");
        public static Texture2D playerSprit_green_yin = Game1.content.Load<Texture2D>("image\\green_yin");
        public static Texture2D playerSprit_ice = Game1.content.Load<Texture2D>("image\\bingkuai_yin");//the image of the ice

        public Rectangle rect;                    //the rectangle of the player                           
		/// <summary>
		/// frame cycles from 0 to 4 and advances once every 9 updates, because delay counts down
		/// from 8 to 0 between steps.
		/// </summary>
		private int frame;
		private int delay;          

		/// <summary>
		/// A number with no matching case leaves position and lineAndRow at (0, 0). Number 3, for
		/// example, starts at pixel (574, 445), grid row 11, column 14.
		/// </summary>
		public Player(Arena theArena, byte number)
		{
            myArena = theArena;
            myArena.playerArray[number] = this;
            player_number = number;

			switch(number)
			{
			case 0:
				position = new Vector2 (15,0);
				lineAndRow = new Vector2(0,0);
				break;
			case 1:
				position = new Vector2(575 - 1,0);
				lineAndRow = new Vector2(0,14);
				break;
			case 2:
                position = new Vector2(15, 445);
				lineAndRow = new Vector2(11,0);
				break;
			case 3:
                position = new Vector2(575 - 1, 445);
				lineAndRow = new Vector2(11,14);
				break;
		}
			speed = 3;
			horizSpeed = vertSpeed = 0;

            rect = new Rectangle(0, 80, 66, 80);    
			frame = delay = 0;             
		}

		/// <summary>
		/// Only one arrow key is honored per frame, checked in the order Right, Left, Up, Down.
		/// Under status 1 the facing still turns but the speeds keep their previous values. When no
		/// key applies, which includes every call on a remote player, both speeds are zeroed.
		/// </summary>
		public void update()
		{

            KeyboardState state = Keyboard.GetState();

            oldDirection = direction;
            oldMove = isMoving;

            if (state.IsKeyDown(Keys.Right) && player_number == Connect.getMyPlayerID())
			{
				direction = 3;

                if (status == 3)            //iMirror
                    direction = 2;

                if (status != 1)            //iIce
                {
                    horizSpeed = speed;
                    vertSpeed = 0;

                    isMoving = true;
                }
            }
			else if (state.IsKeyDown(Keys.Left) && player_number == Connect.getMyPlayerID())
			{
				direction = 2;

                if (status == 3)            //iMirror
                    direction = 3;

                if (status != 1)            //iIce
                {
                    horizSpeed = -speed;
                    vertSpeed = 0;

                    isMoving = true;
                }
            }
			else if (state.IsKeyDown(Keys.Up) && player_number == Connect.getMyPlayerID())
			{
				direction = 0;

                if (status == 3)            //iMirror
                    direction = 1;

                if (status != 1)            //iIce
                {
                    horizSpeed = 0;
                    vertSpeed = -speed;

                    isMoving = true;
                }
            }
			else if (state.IsKeyDown(Keys.Down) && player_number == Connect.getMyPlayerID())
			{
				direction = 1;

                if (status == 3)            //iMirror
                    direction = 0;

                if (status != 1)            //iIce
                {
                    horizSpeed = 0;
                    vertSpeed = speed;

                    isMoving = true;
                }
            }
			else
			{
                horizSpeed = 0;
                vertSpeed = 0;

                isMoving = false;
            }

			rect.X = 66* frame;
			rect.Y = 80 * direction;

			if(delay == 0)                  
			{
				delay = 8;
				frame++;

				if(frame == 5)              
				{
					frame = 0;
				}
			}
			else                            
			{
				delay--;
			}

			UpdateSprite();
		}
		/// <summary>
		/// Moves first, then tests two probe points on the edge that faces the current direction.
		/// If either probe is in a blocked cell, the step on that axis is undone and that speed is
		/// zeroed.
		/// </summary>
		private void UpdateSprite()
		{
			position.X += horizSpeed * kulouEffect;  
            position.Y += vertSpeed * kulouEffect;

			switch(direction)
			{
				case 0:
				// Facing up at (100, 60), the probe (110, 85) maps to row 1, column 2. The Map
				// constructor sets that cell to 11, so the step is undone.
				if(myArena.map.isBlocked(position.X + 10, position.Y + 25)||myArena.map.isBlocked(position.X + 45, position.Y + 25))
				{
					position.Y -= vertSpeed * kulouEffect;
					vertSpeed=0;
				}
				break;
				case 1:
                if (myArena.map.isBlocked(position.X + 10, position.Y + 65) || myArena.map.isBlocked(position.X + 40, position.Y + 65))
				{
					position.Y -= vertSpeed * kulouEffect;
					vertSpeed=0;
				}
				break;
				case 2:
                if (myArena.map.isBlocked(position.X + 4, position.Y + 60) || myArena.map.isBlocked(position.X + 4, position.Y + 35))
				{
					position.X -= horizSpeed * kulouEffect;
					horizSpeed=0;
				}
				break;
				case 3:
                if (myArena.map.isBlocked(position.X + 45, position.Y + 60) || myArena.map.isBlocked(position.X + 45, position.Y + 35))
				{
					position.X -= horizSpeed * kulouEffect;
					horizSpeed=0;
				}
				break;
			}

            // Then clamps x to 15-575 and y to 0-440, zeroing the speed on any axis that was
            // clamped.
            int horizBound = 575, horizLear = 15;
            int vertBound = 440, vertLear = 0;

            if (position.X > horizBound)
            {
                horizSpeed = 0;
                position.X = horizBound;
            }
            else if (position.X < horizLear)
            {
                horizSpeed = 0;
                position.X = horizLear;
            }

            if (position.Y > vertBound)
            {
                vertSpeed = 0;
                position.Y = vertBound;
            }
            else if (position.Y < vertLear)
            {
                vertSpeed = 0;
                position.Y = vertLear;
            }

            // Position is sent only when facing or the moving/stopped state changes, not on every
            // step.
            if (oldDirection != direction || oldMove != isMoving)
			{
                // Keeps the other bits of byte 2 and clears bits 5-4, since 255 - 0x30 = 0xCF,
                // before adding the direction.
                directionRecord = (byte)(Connect.cToSCommand[2] & (255 - ParseCommand.directionMask));

                directionRecord += (byte)(direction << 4);
                Connect.setCommand(2, directionRecord);

                // Bytes 4 to 7 take x and y through itbHigh and itbLow. These are the slots
                // ParseCommand decodes as 256 * first + second.
                Connect.setCommand(4, Connect.itbHigh((int)position.X));
                Connect.setCommand(5, Connect.itbLow((int)position.X));
                Connect.setCommand(6, Connect.itbHigh((int)position.Y));
                Connect.setCommand(7, Connect.itbLow((int)position.Y));

                horizSpeedRecord = 0;
                // -3 becomes 8 + 3 = 11, so horizontal -3 with vertical +3 gives byte 8 = 0xB3.
                if (horizSpeed < 0) horizSpeedRecord = 8;
                horizSpeedRecord += (byte)Math.Abs(horizSpeed);
                Connect.cToSCommand[8] = (byte)(horizSpeedRecord << 4);

                vertSpeedRecord = 0;
                if (vertSpeed < 0) vertSpeedRecord = 8;
                vertSpeedRecord += (byte)Math.Abs(vertSpeed);
                Connect.cToSCommand[8] += vertSpeedRecord;

                Connect.setKeyUpdating();
			}


			// y = 100 gives row (100+30)/40 = 3, and x = 100 gives column 2. These offsets differ
			// from the ones isBlocked uses.
			lineAndRow.X = (int)((position.Y + 30)/40);		
			lineAndRow.Y = (int)(position.X/40);

			myArena.check((int)lineAndRow.X, (int)lineAndRow.Y, player_number);
		}

		/// <summary>
		/// Issues no Begin/End, so the caller must have the foreground batch open. The sheet colour
		/// by number is red, yellow, blue, green for 0 to 3. Status 1 adds the ice image offset by
		/// (8, 20).
		/// </summary>
		public void draw()
		{
            Vector2 posIceSprit = new Vector2(0,0);

            if (player_number == 0)
			{
                if (status == 1)//ice
                {
                    Game1.foreGround.Draw(playerSprit_red, position, rect, Color.White);
                    posIceSprit.X = position.X + 8;
                    posIceSprit.Y = position.Y + 20;
                    Game1.foreGround.Draw(Player.playerSprit_ice, posIceSprit, Article.iceRect, Color.White);
                }				
				else if (status == 2)//yin
				{
                    Game1.foreGround.Draw(Player.playerSprit_red_yin, position, rect, Color.White);
                }		
				else
				{
                    Game1.foreGround.Draw(playerSprit_red, position, rect, Color.White);
                }
			}
            else if (player_number == 1)
			{
                if (status == 1)//ice
                {
                    Game1.foreGround.Draw(playerSprit_yellow, position, rect, Color.White);
                    posIceSprit.X = position.X + 8;
                    posIceSprit.Y = position.Y + 20;
                    Game1.foreGround.Draw(Player.playerSprit_ice, posIceSprit, Article.iceRect, Color.White);
                }
				else if(status == 2)//yin
				{
                    Game1.foreGround.Draw(playerSprit_yellow_yin, position, rect, Color.White);
                }			
				else
				{
                    Game1.foreGround.Draw(playerSprit_yellow, position, rect, Color.White);
                }
			}
            else if (player_number == 2)
			{
                if (status == 1)//ice
                {
                    Game1.foreGround.Draw(playerSprit_blue, position, rect, Color.White);
                    posIceSprit.X = position.X + 8;
                    posIceSprit.Y = position.Y + 20;
                    Game1.foreGround.Draw(Player.playerSprit_ice, posIceSprit, Article.iceRect, Color.White);
                }
				else if(status == 2)//yin
				{
                    Game1.foreGround.Draw(playerSprit_blue_yin, position, rect, Color.White);
                }			
				else
				{
                    Game1.foreGround.Draw(playerSprit_blue, position, rect, Color.White);
                }
			}
            else if (player_number == 3)
			{
                if (status == 1)//ice
                {
                    Game1.foreGround.Draw(playerSprit_green, position, rect, Color.White);
                    posIceSprit.X = position.X + 8;
                    posIceSprit.Y = position.Y + 20;
                    Game1.foreGround.Draw(Player.playerSprit_ice, posIceSprit, Article.iceRect, Color.White);
                }
				else if(status == 2)//yin
				{
                    Game1.foreGround.Draw(playerSprit_green_yin, position, rect, Color.White);
                }			
				else
				{
                    Game1.foreGround.Draw(playerSprit_green, position, rect, Color.White);
                }
			}
		}

        public byte getPlayerID()
        {
            return player_number;
        }

        /// <summary>
        /// Changes only the stored number. The arena slot and starting corner chosen in the
        /// constructor stay as they were.
        /// </summary>
        public void setPlayerID(byte newID)
        {
            player_number = newID;
        }

        public byte getStatus()
        {
            return status;
        }

        /// <summary>
        /// ParseCommand calls this for every command, including ones for the local player.
        /// </summary>
        public void setStatus(byte newStatus)
        {
            status = newStatus;
        }

        public int getDirection()
        {
            return direction;
        }

        public void setDirection(byte newDirec)
        {
            direction = newDirec;
        }

        public void setSpeedH(int h){
            horizSpeed = h;
        }

        public int getSpeedH(){
            return horizSpeed;
        }

        public void setSpeedV(int v){
            vertSpeed = v;
        }

        public int getSpeedV(){
            return vertSpeed;
        }

        public byte getSpeedValue()
        {
            return speed;
        }

        public void setSpeedValue(byte newSpeedValue)
        {
            speed = newSpeedValue;
        }

        public void setKulouEffect(int e)
        {
            kulouEffect = e;
        }

        public Arena getArena()
        {
            return myArena;
        }
	}
}
