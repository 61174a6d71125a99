/*
 * Decodes fixed-length binary commands from the receive queue and applies them to the arena. Every
 * command sets the player's status; for players other than the local one it also sets direction,
 * pixel position and signed speeds. It then optionally applies an item effect to a target player
 * and a map pickup. setArena must be called before ParseText, which loops forever and never
 * returns to its caller.
 */
using Client;

namespace WindowsGame2
{
    class ParseCommand
    {
        public static int currentPlayerNum = 4;
        public static CommandQueue commandQ= ReceiveThread.receiveQueue;

        /// <summary>
        /// checkByte is sized from the initial value 4 when the class loads. The constructor later
        /// changes currentPlayerNum but not the array's length.
        /// </summary>
        private static byte[] checkByte = new byte[currentPlayerNum];
        private static byte[] command = new byte[CommandQueue.commandLength];

        /// <summary>
        /// Bit fields read below: byte 2 low nibble is a check value. Byte 3 holds ID (bits 7-6),
        /// direction (5-4) and status (3-0). Byte 8 holds two speed nibbles. Byte 9 holds the item
        /// flag, target, type and eating bit. Byte 10 holds two map nibbles.
        /// </summary>
        public static byte timeSpanMask = 0xF0;
        public static byte checkByteMask = 0x0F;
        public static byte idMask = 0xC0;
        public static byte directionMask = 0x30;
        public static byte statusMask = 0x0F;
        public static byte horiSpeedMask = 0xF0;
        public static byte vertSpeedMask = 0x0F;
        public static byte articleMask = 0x80;
        public static byte targetPlayerMask = 0x60;
        public static byte articleTypeMask = 0x1E;
        public static byte mapXMask = 0xF0;
        public static byte mapYMask = 0x0F;
        public static byte eatingMask = 1;

        private static Arena arena;

        private static int horizLimit = 5;
        private static int vertLimit = 5;

        public ParseCommand()
        {
            currentPlayerNum = Connect.currentPlayerNum;
            for(int i=0;i< currentPlayerNum;i++)
            {
                checkByte[i] = 0x00;
            }
        }

        public static void setArena(Arena newArena)
        {
            arena = newArena;
        }

        public static void ParseText()
        {
            int playerID, targetPlayerID;
            Player player, targetPlayer;
            int mapX, mapY,horizSpeed,vertSpeed;

            int articleType = 0;

            while (true)
            {
                // An empty queue is polled again immediately, without sleeping.
                if (commandQ.isEmpty())
                {
                    continue;
                }

                command = commandQ.getCommand();

                // Example: command[3] = 0x9A gives ID 0x80>>6 = 2, direction 0x10>>4 = 1 and
                // status 0x0A = 10.
                playerID = (command[3] & idMask) >> 6;
                player = arena.playerArray[playerID];

                // On a mismatch the stored value is simply replaced by the incoming one, so the
                // counter follows the sender.
                byte currentCheckByte = (byte)(command[2] & checkByteMask);
                if(currentCheckByte!=checkByte[playerID])
                {
                    checkByte[playerID] = currentCheckByte;
                }

                player.setStatus((byte)(command[3] & statusMask));
                // The local player's movement comes from the keyboard in Player.update, so only
                // remote players take position and speed from the command.
                if (playerID != Connect.getMyPlayerID())
                {
                    player.setDirection((byte)((command[3] & directionMask)>>4));

                    // Big-endian 16-bit values: bytes 0x01, 0x2C give 256 + 44 = 300.
                    int x = 256 * command[4] + command[5];
                    int y = 256 * command[6] + command[7];
                    player.position.X = x;
                    player.position.Y = y;

                    horizSpeed= (command[8] & horiSpeedMask) >> 4;
                    // Sign-magnitude nibbles, matching the encoding in Player.UpdateSprite: 3
                    // means +3, and 11 means -(11-8) = -3.
                    if (horizSpeed > 8) horizSpeed = -(horizSpeed - 8);

                    vertSpeed = command[8] & vertSpeedMask;
                    if(vertSpeed > 8) vertSpeed = -(vertSpeed - 8);

                    player.setSpeedH(horizSpeed);
                    player.setSpeedV(vertSpeed);
                }

                targetPlayerID = (command[9] & targetPlayerMask) >> 5;
                targetPlayer = arena.playerArray[targetPlayerID];

                articleType = (command[9] & articleTypeMask) >> 1;
                // Effects run only when bit 7 of byte 9 is set. Types 0 and 3, and types above 7,
                // do nothing.
                if ((command[9] & articleMask) > 0)
                {
                    switch (articleType)
                    {
                        case 1:
                            Article.useIce(targetPlayer);
                            break;
                        case 2:
                            Article.useKulou(targetPlayer);
                            break;
                        case 4:
                            Article.useSlowShoe(targetPlayer);
                            break;
                        case 5:
                            Article.useYin(targetPlayer);
                            break;
                        case 6:
                            Article.useMedi(targetPlayer);
                            break;
                        case 7:
                            Article.useFastShoe(targetPlayer);
                            break;
                        default:
                            break;
                    }
                }

                byte isEating = (byte)(command[9] & eatingMask);
                if(isEating==1)
                {
                    mapX = (command[10] & mapXMask) >> 4;
                    mapY = command[10] & mapYMask;

                    // Codes above 50 count as yellow. For the local player the item is credited to
                    // MyInfo and removed from the arena. For other players only OtherInfo's tally
                    // rises, and the cell is left unchanged.
                    if (mapX < player.getArena().article.article.GetLength(0) &&
                        mapY < player.getArena().article.article.GetLength(1))
                    {
                        if(player.getPlayerID()==Connect.getMyPlayerID())
                        {
                            if(player.getArena().article.article[mapX,mapY]>50)
                            {
                                MyInfo.addYellow();
                            }
                            else
                            {
                                MyInfo.addArticle(player.getArena().article.article[mapX, mapY]);
                            }

                            player.getArena().removeArticle(mapX, mapY);
                        }
                        else
                        {
                            if (player.getArena().article.article[mapX, mapY] > 50)
                            {
                                OtherInfo.addYellowNumber(player.getPlayerID());
                            }
                        }
                    }
                }

                command[9] = 0x00;
                command[10] = 0x00;

                // The expected check value counts up once per command and wraps from 0xFF to 0x00.
                if(checkByte[playerID]==0xFF)
                {
                    checkByte[playerID] = 0x00;
                }
                else
                {
                    checkByte[playerID]++;
                }
            }
        }
    }
}
