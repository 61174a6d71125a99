/*
 * A fixed circular buffer of 50 command slots of 12 bytes each. addCommand copies bytes in at
 * tail, and getCommand hands out the slot at head. Both indices wrap to 0 after 49.
 */
using System;
using System.Collections.Generic;


namespace Server
{
    class CommandQueue
    {
        private static int totalNumber = 50;//total length of the queue
        private static int clientCLength = 12;//The length of each command is 12 bytes
        private byte[][] command;
        private int head, tail, counter;

        //Construction method
        public CommandQueue() {
            command = new byte[totalNumber][];
            for( int i = 0; i < totalNumber; i++ )
                command[i] = new byte[clientCLength];
            head = 0;
            tail = 0;
            counter = 0;
        }

        //Assessor
        public bool isEmpty() {
            return counter == 0;//if the command queue is empty
        }

        //Mutator
        public void addCommand( byte[] c ) {
            if( counter < totalNumber ) {//if the queue is not full
                // Only c.Length bytes are copied, so a shorter command leaves the slot's older
                // trailing bytes in place. A command longer than 12 bytes makes Array.Copy throw.
                Array.Copy( c, command[tail], c.Length );
                tail++;
                if( tail >= totalNumber )
                    tail %= totalNumber;
                counter++;
            }
            else//wrong
                Console.WriteLine( "Out of Command Queue's range!" );
        }

        //command executer
        public byte[] getCommand() {
            // There is no empty check here, so callers test isEmpty first. The slot's own array is
            // returned, so it is overwritten once tail wraps round to this slot again.
            byte[] result = command[head];
            head++;
            if( head >= totalNumber )
                head %= totalNumber;
            counter--;
            return result;
        }
    }
}
