/*
 * Serves one accepted TCP client per instance on its own thread. The instance's number is the
 * index into static socket and address tables shared by every instance. ReceiveClient accepts from
 * the shared listener and raises accepted so the accept loop can poll again. It then sends a
 * greeting, reads one timestamp and keeps, in static fields, the number of the client whose clock
 * gap to the server was smallest. Finally it drains incoming data until the client closes, errors
 * or sends exit, then closes the socket and lowers the global client count.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace Server
{
    class ConnectionThread
    {
        public TcpListener threadListener;
        /// <summary>
        /// Shared by all instances and threads and indexed by client number; only slots 0–99 exist.
        /// </summary>
        public static Socket[] sock = new Socket[100];
        public static String[] clientsIP = new string[100];
        private bool isLocked = false;
        public int number;
        public volatile bool accepted = false;

        public static TimeSpan minTimeDelay;
        public static int fakeServer;

        private NetworkStream[] ns = new NetworkStream[100];

        public ConnectionThread( int n )
        {
            number = n;
        }

        /// <summary>
        /// Fills every shared slot with a fresh unconnected socket and clears the addresses;
        /// ReceiveClient later replaces a slot with the accepted socket.
        /// </summary>
        public ConnectionThread()
        {
            for( int i = 0; i < 100; i++ )
            {
                sock[i] = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
                clientsIP[i] = null;
            }
        }

        public void SetLocked( bool b )
        {
            isLocked = b;
        }

        public NetworkStream GetStream( int index )
        {
            return ns[index];
        }

        public void ReceiveClient()
        {
            if( number < 0 || number >= sock.Length || number >= clientsIP.Length )
            {
                // no free slot for this client: take the pending connection and close it
                Socket rejected = threadListener.AcceptSocket();
                // Set even for a rejected client, because the accept loop waits on this flag
                // before polling again.
                accepted = true;
                rejected.Close();
                Console.WriteLine( "client rejected:{0} active connections", number );
                return;
            }

            sock[number] = threadListener.AcceptSocket();
            // Raised right after the accept so the polling loop no longer sees this connection as
            // pending.
            accepted = true;

            // Get the client's IP
            IPEndPoint clientep = (IPEndPoint)sock[number].RemoteEndPoint;
            clientsIP[number] = clientep.Address.ToString();
            Console.WriteLine( clientsIP[number] );

            int receivedDataLength;
            byte[] nm = new byte[1024];

            Console.WriteLine( "new client accepted:{0} active connections", number );

            String welcome = "welcome to my test server,client" + number;
            nm = Encoding.ASCII.GetBytes( welcome );
            sock[number].Send( nm, nm.Length, SocketFlags.None );


            // Receive the client's time first 
            nm = new byte[1024];
            receivedDataLength = sock[number].Receive( nm );
            if( receivedDataLength != 0 )
            {
                String receivedData = Encoding.ASCII.GetString( nm, 0, receivedDataLength );
                Console.WriteLine( receivedData );

                DateTime UTCTime;
                if( !DateTime.TryParse( receivedData, out UTCTime ) ) UTCTime = DateTime.MinValue; //a time that can't be read counts as the longest delay
                DateTime now = DateTime.Now;

                // The delay is server local time minus the client's stated time. For example, a
                // client stating 12:00:00.2 when the server reads 12:00:00.5 gives 0.3 seconds.
                TimeSpan clientDelay = now.Subtract( UTCTime );
                Console.WriteLine( clientDelay.ToString() );

                // Client 1 seeds the minimum. Each later client replaces it only with a strictly
                // smaller delay, so on a tie the earlier client is kept.
                if( number == 1 )
                {
                    minTimeDelay = clientDelay;
                    fakeServer = number;
                }
                else
                {
                    if( clientDelay < minTimeDelay )
                    {
                        minTimeDelay = clientDelay;
                        fakeServer = number;
                    }
                }
            }

            if( number == 1 )
            {
                Console.WriteLine( "so,the fake server is " + fakeServer );
                nm = Encoding.ASCII.GetBytes( "so,the fake server is " + fakeServer );
                sock[number].Send( nm, nm.Length, SocketFlags.None );
                System.Threading.Thread.Sleep( 500 ); //the client reads this reply on its own before the addresses

                // Both loops run only for index 1, so client 1 receives its own address.
                for( int i = 1; i < 2; i++ ) //send the client ips to the clients
                {
                    nm = Encoding.ASCII.GetBytes( clientsIP[i] );
                    for( int j = 1; j < 2; j++ )
                    {
                        sock[j].Send( nm, nm.Length, SocketFlags.None );
                    }
                }
            }

            while( true )
            {
                nm = new byte[1024];

                try { receivedDataLength = sock[number].Receive( nm ); }
                catch( SocketException ) { break; } //the connection was reset
                if( receivedDataLength == 0 ) break; //disconnected
                // Only a message that is exactly exit, with nothing trailing, ends the session.
                if( Encoding.ASCII.GetString( nm, 0, receivedDataLength ).Equals( "exit" ) ) break;
            }

            sock[number].Close(); //the socket is closed 
            Console.WriteLine( "client disconnected:{0} active connections", number );
            // Sets MainProgram's client count to this client's number minus one.
            MainProgram.setNumber( --number );

        }
    }
}
