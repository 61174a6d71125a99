/*
 * Broadcasts a fixed greeting every ten seconds to up to four registered connections. GetThread
 * registers a ConnectionThread at its number, so numbers must be 0–3. SendStatus never returns and
 * spins without sleeping until all four slots are filled.
 */
using System.Text;
using System.Threading;
using System.Net.Sockets;

namespace Server
{
    class UpdateStatus
    {
        static ConnectionThread[] ct = new ConnectionThread[4]; //the total of the client connection
        static bool[] connected = new bool[4];
        
        public static void GetThread( ConnectionThread n )
        {
            ct[n.number] = n;
            connected[n.number] = true;
        }

        public static void SetConnected( bool b, int number )
        {
            connected[number] = b;
        }

        public static void SendStatus()
        {
            while( true )
            {
                if( ct[0] == null || ct[1] == null || ct[2] == null || ct[3] == null ) continue;
                Thread.Sleep(10000);
                string receivedData = "hello,every one.I'm wake up!";
                byte[] nm = new byte[1024];
                nm = Encoding.ASCII.GetBytes(receivedData);
                for( int count = 0; count < 4; count++ )
                {
                    if( connected[count] == true )
                    {
                        // Writes to the stream at index count+1 of the connection registered at
                        // count.
                        ct[count].GetStream(count+1).Write(nm, 0, nm.Length);
                    }
                }
            }
        }
    }
}
