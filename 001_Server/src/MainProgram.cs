/*
 * Runs the server's accept loop. It listens on TCP port 9050 on every interface and polls once a
 * second for a pending connection. Each client is numbered from 1 and handed to a new
 * ConnectionThread running ReceiveClient. The constructor never returns, so Main stays inside it
 * for the life of the program.
 */
using System;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace Server
{
    class MainProgram
    {
        TcpListener listener;
        static int number = 0;

        public static void setNumber( int n )
        {
            number = n;
        }



        public MainProgram()
        {
            listener = new TcpListener( IPAddress.Any, 9050 );
            listener.Start();

            Console.WriteLine( "waiting for clients..." );
            while( true )
            {
                while( !listener.Pending() ) //if there is no client connect request
                {
                    Thread.Sleep( 1000 ); //sleep for 1 seconds
                }  
                // The count is raised before the thread starts, so the first client becomes number
                // 1, which ConnectionThread treats as the first to report.
                number++;
                Console.WriteLine( number );

                ConnectionThread newconnection = new ConnectionThread( number );
                newconnection.threadListener = listener;

                Thread newthread = new Thread( new ThreadStart( newconnection.ReceiveClient ) );
                newthread.Start();
                while( !newconnection.accepted ) Thread.Sleep( 10 ); //the new thread accepts the client before the next poll
            }
        }

        public static void Main()
        {
            number = 0;
            new MainProgram();
        }
    }
}
