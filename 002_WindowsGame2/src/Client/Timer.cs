using System;
using System.Threading;

namespace Client
{
    class Timer
    {
        public static int sleepTime;
        public static void TimerSleep()
        {
            // Blocks the calling thread, then marks both connection objects disconnected.
            Thread.Sleep(sleepTime);
            Connect.setConnected(false);
            ConnectionThread.SetConnected(false);
            Console.WriteLine("stop");
        }
    }
}
