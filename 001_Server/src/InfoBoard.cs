/*
 * Holds game state: four player slots indexed by player ID, and a 12 by 15 grid of article bytes
 * where 0 marks an empty cell.
 */
using System.Net.Sockets;


namespace Server
{
    class InfoBoard
    {
        public PlayerNode[] playerData = new PlayerNode[4];
        public byte[,] mapData = new byte[12, 15];  //map data of the game, 12*15 

        public void createPlayerData( byte newID, int newX, int newY, int newDirec ) 
        {
            // IDs outside 0–3 are ignored; a valid ID replaces any player already in that slot.
            if( newID < 0 || newID >= 4 ) {
                return;
            }
            else {
                playerData[newID] = new PlayerNode( newID, newX, newY, newDirec );//this is the initial int value of the player data
                return;
            }
        }

        public void addArticle(byte x, byte y, byte newArticle) {
            // Coordinates outside the grid are silently ignored, in addArticle and removeArticle
            // alike.
            if( x >= 12 || x < 0 || y >= 15 || y < 0 ) {
                return;
            }
            else {
                mapData[x,y] = newArticle;
                return;
            }
        }

        public void removeArticle( byte x, byte y ) {
            if( x >= 12 || x < 0 || y >= 15 || y < 0 ) {
                return;
            }
            else {
                mapData[x,y] = 0;
                return;
            }
        }
    }
}
