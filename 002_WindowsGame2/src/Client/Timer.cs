using System;
using System.Threading;

namespace Client
{
    class Timer
    {
        public static int sleepTime;
        public static void TimerSleep()
        {
            // Blocks the calling thread, then marks both connection objects disconnected and stops play.
            Thread.Sleep(sleepTime);
            WindowsGame2.Game1.setAllowed(false);
            Connect.setConnected(false);
            ConnectionThread.SetConnected(false);
            Console.WriteLine("stop");
        }
    }
}
