/*
 * Runs a receive loop for one peer: each instance reads fixed-size datagrams from a shared socket
 * and passes them to ReceiveThread.addCommand. Two static flags, shared by every instance, decide
 * whether any loop keeps running.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Client
{
    class ConnectionThread
    {
        private static bool beginWork=false;
        private static bool connected = true;
        public Socket socket;
        public EndPoint remote;

        public ConnectionThread()
        {
            socket = null;
        }

        public ConnectionThread(Socket s,EndPoint r)
        {
            socket = s;
            remote = r;
        }
        
        public static void SetConnected(bool b)
        {
            connected = b;
        }

        public static void setBeginWork(bool b)
        {
            beginWork = b;
        }

        public void ReceiveClient()
        {
            Byte[] data=new Byte[1024];
            // Both flags are read on each pass. Clearing either one stops every instance once its
            // current blocking receive returns.
            while (connected && beginWork)
            {
                data = new Byte[Connect.commandLength];
                if (socket != null)
                {
                    if (connected)
                    {
                        socket.ReceiveFrom(data, ref remote);
                        ReceiveThread.addCommand(data);
                    }
                }
            }
        }
    }
}
