/*
 * Joins a networked match and then streams this client's commands to its peers. ConnectServer runs
 * on its own thread. Over TCP it learns the player number and a second number that sets isFake,
 * and it starts ReceiveThread.Connected. Then, for each peer, it reads an IP address, exchanges
 * one UDP datagram with it and times the first round trip. It then starts the Timer thread and
 * polls keyUpdate, stamping, sending and saving cToSCommand each time the value is 2.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using WindowsGame2;

namespace Client
{
    class Connect
    {
        /// <summary>
        /// Zero-based number from the server's second TCP reply; when it equals myPlayerID, isFake
        /// is set.
        /// </summary>
        private static int fakeNumber;

        /// <summary>
        /// Round trip in milliseconds of the UDP exchange with the first peer.
        /// </summary>
        private static int timeModified;

        /// <summary>
        /// Set just before the send loop; every timestamp counts from it.
        /// </summary>
        private static DateTime startTime;

        /// <summary>
        /// Milliseconds left of totalTime when a command is sent; packed into bytes 0 to 2.
        /// </summary>
        private static int timeStamp;

        /// <summary>
        /// Arena builds this many Player objects into its four-element array.
        /// </summary>
        public static int currentPlayerNum = 4;

        public static int commandLength = CommandQueue.commandLength;   //和服务端通信的命令长度

        public static int myPlayerID = 0;  //本地机在整个联机中的编号ID

        /// <summary>
        /// Per-command counter; its masked bits go into byte 2 and it returns from 255 to 0 after a
        /// send.
        /// </summary>
        private static byte myCheckByte = 0;

        /// <summary>
        /// Handshake between threads: setKeyUpdating sets 1 while a command is built, Game1.Update
        /// turns 1 into 2, and the send loop acts on 2 and resets it to 0.
        /// </summary>
        private static byte keyUpdate = 0;

        /// <summary>
        /// One buffer reused for every outgoing command, written by other classes and read by the
        /// send loop.
        /// </summary>
        public static byte[] cToSCommand = new byte[commandLength];

        public static int currentPlayers = 1;  //Connect类中设置了currentPlayers默认为1，方便单机游戏的运行。

        public static WindowsGame2.CommandQueue saveQueue = new WindowsGame2.CommandQueue();  //用于保存命令以便超时重发的队列。

        /// <summary>
        /// clientIP[i], clientSocket[i] and remote[i] all belong to the same peer, filled by the
        /// peer loop.
        /// </summary>
        private static string[] clientIP = new string[5];            //每个客户端用于监听对方的ip和端口

        private static Socket[] clientSocket = new Socket[5];

        private static EndPoint[] remote = new EndPoint[5];

        private static bool isFake = false;

        private static int delayTime = 2000;

        /// <summary>
        /// Game length in milliseconds (600000 is ten minutes); it feeds both the Timer thread and
        /// the countdown timestamp.
        /// </summary>
        public static int totalTime = 600000;

        private static bool connected = true;

        private static bool hasOtherClient = false;

        public static void ConnectServer()
        {
            //连接服务器
            IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["ServerAddress"]), 9050);
            // Connects over TCP to the ServerAddress app setting on port 9050.
            Socket server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                server.Connect(ipep);
            }
            catch (SocketException e)
            {
                // On failure the method returns early, leaving myPlayerID at 0 and currentPlayers
                // at 1.
                Console.WriteLine("Unable to connect to server.");
                Console.WriteLine(e.ToString());
                return;
            }
            byte[] data_bytes = new byte[1024];
            int receive = server.Receive(data_bytes);
            string data_string = Encoding.ASCII.GetString(data_bytes, 0, receive);   //初始信息的数据量不大，采用string类型传递即可。
            int strLength = data_string.Length;
            // Only the last character is read as a one-based number, so a reply ending in '2'
            // gives myPlayerID 1.
            myPlayerID = int.Parse(data_string.Substring(strLength - 1)) - 1;
            ReceiveThread.myPlayerID = myPlayerID;
            Console.WriteLine(data_string);

            if (myPlayerID != 0)     //不是第一个加入游戏的玩家
            {
                OtherInfo.setArrived(0);                        //第一个玩家是默认有的
                OtherInfo.setArrived(myPlayerID - 1);           //本地机器对应的玩家也是默认有的
                hasOtherClient = true;                          //有至少两个客户端
            }

            // The local clock goes out as text, and the second reply is read only after it.
            string sendTime = DateTime.Now.ToString();
            server.Send(Encoding.ASCII.GetBytes(sendTime));

            receive = server.Receive(data_bytes);
            string fakeNum = Encoding.ASCII.GetString(data_bytes, 0, receive);
            // The second reply also ends in a one-based digit; isFake is set when it names this
            // client.
            fakeNumber = int.Parse(fakeNum.Substring(fakeNum.Length - 1)) - 1;
            Console.WriteLine("fake number is:" + fakeNumber);
            Console.WriteLine(fakeNumber);
            if (fakeNumber == myPlayerID)
            {
                isFake = true;
            }
            //示例走到这里，所有玩家客户端已经建立了TCP连接，下面应当完成联机游戏中启动前的所有准备工作，
            //包括每个玩家创建udp通信线程，通信前用TCP交换监听端口，和对方延时，确定超时重发的delaytime等等。
            //先给出一些必要的变量
            ConnectionThread.setBeginWork(true);
            // ReceiveThread.Connected is started before the per-peer UDP exchange below.
            ReceiveThread rt1 = new ReceiveThread();
            ThreadStart mystart1= new ThreadStart(rt1.Connected);
            Thread connectionThread = new Thread(mystart1);
            connectionThread.Start();

            // Runs currentPlayers times; each pass reads one peer IP string from the TCP stream.
            for (int i = 0; i < currentPlayers; i++)
            {
                data_bytes = new byte[1024];
                receive = server.Receive(data_bytes);
                Console.WriteLine(receive);
                Console.WriteLine(clientIP[i]);
                clientIP[i] = Encoding.ASCII.GetString(data_bytes, 0, receive);
                Console.WriteLine(clientIP[i]);
                // Every peer is reached on UDP port 9052 with this client's ID as ASCII text.
                IPEndPoint clientPoint = new IPEndPoint(IPAddress.Parse(clientIP[i]), 9052);
                clientSocket[i] = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                DateTime time1 = DateTime.Now;
                data_bytes = Encoding.ASCII.GetBytes(myPlayerID.ToString());
                clientSocket[i].SendTo(data_bytes, data_bytes.Length, SocketFlags.None, clientPoint);
                remote[i] = new IPEndPoint(IPAddress.Any, 0);
                data_bytes = new byte[1024];
                // Blocks until a datagram arrives; remote[i] receives the sender's address, which
                // the send loop targets later.
                receive = clientSocket[i].ReceiveFrom(data_bytes, ref remote[i]);
                DateTime time2 = DateTime.Now;
                if (i == 0)                 //我的游戏只有两个客户端，这里就直接计算出两客户端通信所需延时作为超时的重发时间，
                {                           //当然多个客户端时可以用数组计算出所有通信所需时间，取其中最大的保证不冗余。
                    TimeSpan ts = time2.Subtract(time1);
                    timeModified = (int)Math.Round(ts.TotalMilliseconds);
                }
            }

            ReceiveThread.setBeginWork(false);

            Timer.sleepTime = totalTime;
            Thread sendThread = new Thread(new ThreadStart(Timer.TimerSleep));
            sendThread.Start();
            //当前游戏实现中只用该线程设置游戏游戏限时，也可以用于发送时间戳等等。

            startTime = DateTime.Now;    //这里定义一个开始联机时间

            // Polls without sleeping; only a keyUpdate of 2 does any work.
            while (connected)
            {
                if (keyUpdate == 2)
                {
                    timeStamp = (int)Math.Round(DateTime.Now.Subtract(startTime).TotalMilliseconds);
                    timeStamp = totalTime - timeStamp;
                    int byteSize = 4096;
                    // Packs the remaining time as 20 bits. Byte 0 gets timeStamp/4096, byte 1 the
                    // next 8 bits, and the high nibble of byte 2 the lowest 4 bits. For 600000:
                    // 146 remainder 1984, then 124 remainder 0, giving 146, 124, 0.
                    // CommandQueue.addCommand rebuilds this value.
                    int temptime = timeStamp % byteSize;
                    cToSCommand[0] = (byte)(timeStamp / byteSize);
                    cToSCommand[1] = (byte)(temptime / 16);
                    cToSCommand[2] = (byte)((temptime % 16) << 4);
                    cToSCommand[2] += (byte)(myCheckByte & WindowsGame2.ParseCommand.checkByteMask);
                    // Clears the idMask bits of byte 3 and adds the ID shifted left by 6, which
                    // puts IDs 0 to 3 in the top two bits.
                    cToSCommand[3] = (byte)(cToSCommand[3] & (255 - WindowsGame2.ParseCommand.idMask));
                    cToSCommand[3] += (byte)(getMyPlayerID() << 6);
                    for (int j = 0; j < currentPlayers; j++)
                    {
                        clientSocket[j].SendTo(cToSCommand, remote[j]);
                    }
                    // addSave copies the command for resending before bytes 9 and 10 are cleared.
                    saveQueue.addSave(cToSCommand);
                    cToSCommand[9] = 0;     //the item use and the eaten cell go with this command only
                    cToSCommand[10] = 0;
                    if (myCheckByte == 255)
                    {
                        myCheckByte = 0;
                    }
                    else
                    {
                        myCheckByte++;
                    }
                    keyUpdate = 0;
                }
            }
            Console.WriteLine("Disconnecting from server...");
            server.Send(Encoding.ASCII.GetBytes("exit"));
            server.Shutdown(SocketShutdown.Both);
            server.Close();
        }

        public static int getMyPlayerID()
        {
            return myPlayerID;
        }

        public static void setConnected(bool b)
        {
            connected = b;
        }
        public static void increaseCheck()
        {
            myCheckByte++;
        }
        public static byte getCheckByte()
        {
            return myCheckByte;
        }

        public static byte getKeyUpdate()
        {
            return keyUpdate;
        }

        public static void setKeyUpdating()
        {
            keyUpdate = 1;
        }

        public static void setKeyUpdated()
        {
            keyUpdate = 2;
        }

        public static void setKeyNotUpdate()
        {
            keyUpdate = 0;
        }

        public static bool isKeyUpdating()
        {
            return (keyUpdate == 1);
        }

        /// <summary>
        /// Indexes outside 0 to commandLength-1 read as 0.
        /// </summary>
        public static byte getCommand(int index)
        {
            if ((index >= 0) && (index < commandLength))
                return cToSCommand[index];
            else
                return 0;
        }

        /// <summary>
        /// Adds to the existing byte, so the result equals newByte only if that byte was 0;
        /// out-of-range indexes are ignored.
        /// </summary>
        public static void setCommand(int index, byte newByte)
        {
            if ((index >= 0) && (index < commandLength))
                cToSCommand[index] += newByte;
        }

        /// <summary>
        /// itbHigh and itbLow split a value, for example 1000 into 3 and 232 (3*256+232), which is
        /// meaningful for 0 to 65535.
        /// </summary>
        public static byte itbHigh(int intValue)
        {
            return (byte)(intValue / 256);
        }

        public static byte itbLow(int intValue)
        {
            return (byte)(intValue % 256);
        }

        /// <summary>
        /// Maps 1, 2, 4, 11, 21 and 31 to 1, 2, 4, 5, 6 and 7; every other value, including 3,
        /// gives 0.
        /// </summary>
        public static byte picToByte(int articlePicType)
        {
            byte articleByte=0;
            switch (articlePicType)
            {
                case 1:
                    articleByte = 1; break;   //将文章映射到一个字节表示，方便发送。
                case 2:
                    articleByte = 2; break;
                case 4:
                    articleByte = 4; break;
                case 11:
                    articleByte = 5; break;
                case 21:
                    articleByte = 6; break;
                case 31:
                    articleByte = 7; break;
                default: break;
            }
            return articleByte;
        }

        /// <summary>
        /// Reverses picToByte for the bytes 1, 2, 4, 5, 6 and 7; other bytes give 0.
        /// </summary>
        public static int byteToPic(byte articleByte)
        {
            int articlePicType = 0;
            switch (articleByte)
            {
                case 1:
                    articlePicType = 1; break;     //将文章映射到一个整形的图片文件名
                case 2:
                    articlePicType = 2; break;
                case 4:
                    articlePicType = 4; break;
                case 5:
                    articlePicType = 11; break;
                case 6:
                    articlePicType = 21; break;
                case 7:
                    articlePicType = 31; break;
                default: break;
            }
            return articlePicType;
        }

        public static void displayCTSC()
        {
            foreach (byte b in cToSCommand)
            {
                Console.Write(b + " ");
            }
            Console.WriteLine();
        }
    }
}
