using System;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace Server
{
    class MainProgram
    {
        TcpListener client;
        static int number = 0;

        public static void setNumber( int n )
        {
            number = n;
        }



        public MainProgram()
        {
            client = new TcpListener( IPAddress.Any, 9050 );
            client.Start();

            Console.WriteLine( "waiting for clients..." );
            while( true )
            {
                while( !client.Pending() ) //if there is no client connect request
                {
                    Thread.Sleep( 1000 ); //sleep for 1 seconds
                }  
                number++;
                Console.WriteLine( number );

                ConnectionThread newconnection = new ConnectionThread( number );
                newconnection.threadListener = client;

                Thread newthread = new Thread( new ThreadStart( newconnection.ReceiveClient ) );
                newthread.Start();
                while( !newconnection.accepted ) Thread.Sleep( 10 ); //the new thread accepts the client before the next poll
            }
        }

        public static void Main()
        {
            number = 0;
            MainProgram mp = new MainProgram(); 
        }
    }
}
