/*
 * Holds one 36-byte command and a next link used by the linked queues. Reads outside 0–35 give 0,
 * and writes there are ignored.
 */
namespace Server
{
    class CommandNode
    {
        private byte[] command = new byte[36];
        public CommandNode next;

        public CommandNode( ) 
        {
            int i;
            for( i = 0; i < 36; i++ )
                command[i] = 0;
            next = null;
        }

        public byte getCommand( int index ) {
            if( index < 0 || index >= 36 ) return 0;
            else return command[index];
        }

        public void setCommand( int index, byte newByte ) {
            if( index < 0 || index >= 36 ) return;
            else command[index] = newByte;
        }
    }
}
