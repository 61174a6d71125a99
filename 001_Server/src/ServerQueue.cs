/*
 * A linked queue of CommandNode objects like ClientCQueue, but holding up to 20, with getHead
 * added to remove and return the oldest node. addNode appends at tail and, once a twenty-first
 * node arrives, drops the oldest. getCommand reads a node counted back from the newest without
 * removing it. Both readers leave the public iterator on the node they returned.
 */
using System;
using System.Collections.Generic;


namespace Server
{
    class ServerQueue
    {
        private CommandNode head, tail;
        public CommandNode iterator;
        private int counter;

        //Construction method
        public ServerQueue() {
            head = null;
            tail = null;
            iterator = null;
            counter = 0;
        }

        //Mutator
        public void addNode( CommandNode newCommandNode ) {
            if( isEmpty() ) {
                head = newCommandNode;
                tail = newCommandNode;
            }
            else {
                tail.next = newCommandNode;
                tail = newCommandNode;
            }
            counter++;
            // True only just after the twenty-first add, so one trim keeps the count at 20.
            if( isFull() ) {
                head = head.next;
                counter--;
            }
        }

        //Assessor
        //get the earliest command(for execute), return null if not
        public CommandNode getCommand( int index ) {
            int iterRequire, iterCounter;
            if( isEmpty() ) {
                Console.WriteLine( "Empty Command Queue!" );
                return null;
            }
            else if( index > counter ) {
                Console.WriteLine( "Wrong command index!" );
                return null;
            }
            else {
                // With counter 5, index 1 takes 4 steps to the newest node, and index 5 takes none
                // and gives the oldest.
                iterRequire = counter - index;
                iterCounter = 0;
                iterator = head;
                while( iterator != null && iterCounter < iterRequire ) {
                    iterator = iterator.next;
                    iterCounter++;
                }
                return iterator;
            }
        }
        //get the head
        public CommandNode getHead() {
            if( isEmpty() ) {
                Console.WriteLine( "Empty Command Queue!" );
                return null;
            }
            else {
                iterator = head;
                // When the last node is taken, head becomes null while tail still names it.
                // addNode resets both on an empty queue, so tail needs no update here.
                head = head.next;
                counter--;
                return iterator;
            }
        }
        //returns true if the queue is empty.
        public bool isEmpty() { return head == null; }

        //Checks if the queue is full, return true if it is
        public bool isFull() { return counter > 20; }
    }
}
