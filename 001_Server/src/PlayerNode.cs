/*
 * Holds one player's state: ID, direction, status, a yellow counter, and X and Y positions each
 * stored as a high and low byte pair. The counter has checks and clamped decreases, so callers can
 * test couldDY2 or couldDY5 before spending 2 or 5.
 */
namespace Server
{
    class PlayerNode
    {
        private byte playerID;
        private byte direction;
        private byte status;
        private byte yellow_number;
        private byte[] locationX = new byte[2];
        private byte[] locationY = new byte[2];

        public PlayerNode( byte newID, int newX, int newY, int newDirec ) {
            playerID = newID;
            // Example: an X of 300 gives high 1 and low 44, and 1*256+44 rebuilds 300; only values
            // 0–65535 split and rebuild exactly.
            locationX[0] = itbHigh(newX);//use the high position to save locationX;
            locationX[1] = itbLow(newX);//use the low position to save locationX;
            locationY[0] = itbHigh(newY);//use the high position to save locationY;
            locationY[1] = itbLow(newY);//use the low position to save locationY;
            direction = (byte)newDirec;
            status = 0;//0 as normal
            yellow_number = 0;
        }

        //transform int-value to byte-value of the high position
        public static byte itbHigh(int intValue) {
            // The cast keeps the low eight bits of the quotient, so values of 65536 and up lose
            // their upper part.
            return (byte)( intValue / 256 );//every byte is 0-255
        }
        //transform int-value to byte-value of the low position
        public static byte itbLow(int intValue) {
            return (byte)( intValue % 256 );//every byte is 0-255
        }

        public byte getID() { return playerID; }
        public byte getLocXH() { return locationX[0]; }
        public void setLocXH( byte newXH ) { locationX[0] = newXH; }
        public byte getLocXL() { return locationX[1]; }
        public void setLocXL( byte newXL ) { locationX[1] = newXL; }
        public byte getLocYH() { return locationY[0]; }
        public void setLocYH( byte newYH ) { locationY[0] = newYH; }
        public byte getLocYL() { return locationY[1]; }
        public void setLocYL( byte newYL ) { locationY[1] = newYL; }
        public byte getDiretion() { return direction; }
        public void setDirection( byte newDirec ) { direction = newDirec; }
        public byte getStatus() { return status; }
        public void setStatus( byte newStatus ) { status = newStatus; }
        public byte getYNum() { return yellow_number; }
        public bool couldDY2() {
            if( yellow_number >= 2 ) return true;
            else return false;
        }
        public bool couldDY5() {
            if( yellow_number >= 5 ) return true;
            else return false;
        }
        public void setZeroY() { yellow_number = 0; }
        public void decreaseY2() {
            // Never goes below zero: with 1 left, decreaseY2 sets 0 instead of subtracting.
            if( yellow_number >= 2 ) yellow_number -= 2;
            else yellow_number = 0;
        }
        public void decreaseY5() {
            if( yellow_number >= 5 ) yellow_number -= 5;
            else yellow_number = 0;
        }
        /// <summary>
        /// Increases have no upper check, and byte addition wraps past 255 in the default unchecked
        /// context.
        /// </summary>
        public void increadY2() { yellow_number += 2; }
        public void increadY5() { yellow_number += 5; }
        public void stealY( byte number ) { yellow_number += number; }
    }
}
