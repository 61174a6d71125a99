/*
 * FrozenSleep blocks its caller for ten seconds, then locks the connection passed in earlier
 * through GetConnectionThread, which must be called first.
 */
using System.Threading;
using System.Net.Sockets;


namespace Server
{
    class Timer
    {
        private ConnectionThread ct = null;

        public void GetConnectionThread( ConnectionThread c )
        {
            ct = c;
        }

        public void FrozenSleep()
        {
            Thread.Sleep(10000);
            ct.SetLocked( true );
        }
    }
}
