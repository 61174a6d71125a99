using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ServerTests
    {
        private static Thread server;

        // Starts the server once for the test run, as its Main does, on port 9050.
        internal static void StartServer()
        {
            lock (typeof(ServerTests))
            {
                if (server != null) return;
                server = new Thread(Server.MainProgram.Main) { IsBackground = true };
                server.Start();
            }
        }

        // Joins as a client: returns the greeting, after sending the clock and reading the rest.
        private static string Join(out Socket socket)
        {
            StartServer();
            socket = null;
            for (int i = 0; i < 50 && socket == null; i++)
            {
                try { socket = new TcpClient("127.0.0.1", 9050).Client; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            string welcome = Receive(socket);
            socket.Send(Encoding.ASCII.GetBytes(DateTime.Now.ToString()));
            // the first client also gets the fake server and the addresses before it may leave
            string rest = "";
            while (welcome.EndsWith("client1") && !rest.EndsWith("127.0.0.1"))
                rest += Receive(socket);
            return welcome;
        }

        private static string Receive(Socket socket)
        {
            byte[] data = new byte[1024];
            socket.ReceiveTimeout = 10000;
            return Encoding.ASCII.GetString(data, 0, socket.Receive(data));
        }

        private static int Number(string welcome)
        {
            Assert.Matches(@"^welcome to my test server,client\d+$", welcome);
            return int.Parse(welcome.Substring("welcome to my test server,client".Length));
        }

        [Fact]
        public void EachClientThatJoinsIsGreetedWithTheNextNumber()
        {
            Socket first, second;
            int number = Number(Join(out first));
            Assert.Equal(number + 1, Number(Join(out second)));
            second.Close();
            first.Close();
        }

        [Fact]
        public void AClientThatLeavesFreesItsNumber()
        {
            Socket first, second;
            string welcome = Join(out first);
            first.Close();
            Thread.Sleep(200);
            Assert.Equal(welcome, Join(out second));
            second.Close();
        }
    }
}
