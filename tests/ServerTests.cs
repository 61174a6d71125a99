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
            // The lock keeps two first callers from both starting Main; the background thread lets
            // the test run end while the server still runs.
            lock (typeof(ServerTests))
            {
                if (server != null) return;
                server = new Thread(Server.MainProgram.Main) { IsBackground = true };
                server.Start();
            }
        }

        // Joins as a client: returns the greeting, after sending the clock and reading the rest.
        private static string Join(out Socket socket, string clock = null)
        {
            StartServer();
            socket = null;
            // The join retries up to 50 times, 100 ms apart (about 5 s), while the server is not
            // yet listening.
            for (int i = 0; i < 50 && socket == null; i++)
            {
                try { socket = new TcpClient("127.0.0.1", 9050).Client; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            string welcome = Receive(socket);
            // A caller may pass text such as "noon" in place of the local time.
            socket.Send(Encoding.ASCII.GetBytes(clock ?? DateTime.Now.ToString()));
            // the first client also gets the fake server and the addresses before it may leave
            string rest = "";
            while (welcome.EndsWith("client1") && !rest.EndsWith("127.0.0.1"))
                rest += Receive(socket);
            return welcome;
        }

        // Leaves, and gives the server the time to free the number before the next join.
        private static void Leave(Socket socket)
        {
            socket.Close();
            Thread.Sleep(200);
        }

        private static string Receive(Socket socket)
        {
            byte[] data = new byte[1024];
            // A silent server makes Receive throw after 10 s instead of hanging; one call may
            // return only part of what was sent.
            socket.ReceiveTimeout = 10000;
            return Encoding.ASCII.GetString(data, 0, socket.Receive(data));
        }

        private static int Number(string welcome)
        {
            // The whole greeting must match before the digits after the prefix are parsed, so
            // "…client3" gives 3.
            Assert.Matches(@"^welcome to my test server,client\d+$", welcome);
            return int.Parse(welcome.Substring("welcome to my test server,client".Length));
        }

        [Fact]
        public void EachClientThatJoinsIsGreetedWithTheNextNumber()
        {
            Socket first, second;
            int number = Number(Join(out first));
            Assert.Equal(number + 1, Number(Join(out second)));
            Leave(second);
            Leave(first);
        }

        [Fact]
        public void AClientThatLeavesFreesItsNumber()
        {
            Socket first, second;
            string welcome = Join(out first);
            Leave(first);
            // Getting the same greeting after a clean close means the number was freed.
            Assert.Equal(welcome, Join(out second));

            Thread.Sleep(200);      // the server takes the clock first
            second.LingerState = new LingerOption(true, 0);     // a connection that drops: reset
            Leave(second);
            // After the reset, the next join must again get the same number.
            Assert.Equal(welcome, Join(out first));
            Leave(first);
        }

        [Fact]
        public void AClockThatCannotBeReadStillJoins()
        {
            Socket first, second;
            int number = Number(Join(out first, "noon"));
            Assert.Equal(number + 1, Number(Join(out second)));
            Leave(second);
            Leave(first);
        }

        [Fact]
        public void TheCommandQueuesCountTheIndexBackFromTheNewest()
        {
            Server.ClientCQueue client = new Server.ClientCQueue();
            Server.ServerQueue server = new Server.ServerQueue();
            Server.CommandNode[] nodes = new Server.CommandNode[6];
            for (int i = 0; i < 3; i++)
            {
                client.addNode(nodes[i] = new Server.CommandNode());
                server.addNode(nodes[i + 3] = new Server.CommandNode());
            }
            // Index 1 is the newest of the three nodes added and 3 the oldest, for both queues.
            Assert.Same(nodes[2], client.getCommand(1));
            Assert.Same(nodes[0], client.getCommand(3));
            Assert.Same(nodes[5], server.getCommand(1));
            Assert.Same(nodes[3], server.getCommand(3));
        }
    }
}
