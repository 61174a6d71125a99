/*
 * Listens for UDP datagrams on port 9052 and treats each sender as a handshake. It replies with an
 * ASCII greeting, then starts a ConnectionThread on the same socket and endpoint to keep reading
 * from that peer. After the static beginWork flag is cleared, the next datagram is trimmed to the
 * command length, queued, and the listener exits. addCommand is the single entry into the shared
 * receiveQueue for both classes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using WindowsGame2;

namespace Client
{
    class ReceiveThread
    {
        public static CommandQueue receiveQueue=new CommandQueue();
        public static bool beginWork=true;

        private Socket socket;
        public static int myPlayerID;

        public static void setBeginWork(bool b)
        {
            beginWork = b;
        }

        public void Connected()
        {
            int recv;
            Byte[] data = new Byte[1024];

            IPEndPoint ipep= new IPEndPoint(IPAddress.Any, 9052);
            socket = new Socket(AddressFamily.InterNetwork,SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(ipep);

            while (beginWork)
            {
                EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                data=new Byte[1024];

                recv = socket.ReceiveFrom(data, ref remote);
                if (!beginWork)     //a command that came after the handshakes: hand it on
                {
                    Array.Resize(ref data, Connect.commandLength);
                    addCommand(data);
                    break;
                }

                Console.WriteLine("Message received from {0}:", remote.ToString());
                Console.WriteLine(recv);
                
                string welcome = "hello";
                data = Encoding.ASCII.GetBytes(welcome);
                socket.SendTo(data, remote);

                ConnectionThread connect=new ConnectionThread(socket,remote);
                Thread threadReceiveClient = new Thread(new ThreadStart(connect.ReceiveClient));
                threadReceiveClient.Start();
            }
        }

        public static void addCommand(Byte[] data)
        {
            // When the queue's counter is zero the data goes to addSave instead of addCommand.
            // What each of these does is decided inside CommandQueue.
            if(receiveQueue.getCounter()>0)
            {
                receiveQueue.addCommand(data);
            }
            else
            {
                receiveQueue.addSave(data);
            }
        }
    }
}
