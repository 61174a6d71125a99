/*
 * The tests drive one shared Game1 subclass by hand rather than through Run, so no window or timer
 * is involved. The first test instance starts the server, calls Initialize and clicks once at
 * (700, 500). After that, each test sets the whole keyboard through the stub and calls Update
 * directly. They read the game's private arena and MyInfo's fields by reflection or through public
 * statics. Game and item-bar state carry from one test to the next, so DeclarationOrder makes them
 * run in source order, and later tests build on what earlier ones left. CommandQueueTests build
 * their own queues and share nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using WindowsGame2;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Tests
{
    // The game's tests share one game, joined to the test server, and run in the order written.
    public class DeclarationOrder : ITestCaseOrderer
    {
        /// <summary>
        /// Within one class, method metadata tokens rise in declaration order, so sorting by the
        /// token replays the source order; xUnit promises no order of its own.
        /// </summary>
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => ((IReflectionMethodInfo)t.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }

    /// <summary>
    /// The orderer is named by its full type name and the assembly "Tests".
    /// </summary>
    [TestCaseOrderer("Tests.DeclarationOrder", "Tests")]
    public class GameTests
    {
        /// <summary>
        /// Start and Step expose the protected Initialize and Update, so frames run only when a
        /// test asks.
        /// </summary>
        private class TestGame : Game1
        {
            public void Start()
            {
                Initialize();
            }

            public void Step(params Keys[] keys)
            {
                // The keys given become the whole keyboard state, so any key not listed is
                // released; Step() with no keys releases everything.
                Keyboard.SetKeys(keys);
                Update(new GameTime());
            }
        }

        /// <summary>
        /// The field is static because xUnit builds a new GameTests for every test, yet all of them
        /// must drive the same game.
        /// </summary>
        private static TestGame game;

        public GameTests()
        {
            if (game != null) return;
            ServerTests.StartServer();
            game = new TestGame();
            game.Start();
            Mouse.SetState(700, 500, true);     // a click on start
            // One Update sees the button held; the mouse is then released so later steps never
            // click again.
            game.Step();
            Mouse.SetState(0, 0, false);
        }

        private static Arena arena
        {
            // The private field is read afresh on every access, so a test always sees the arena
            // the game holds now.
            get { return (Arena)typeof(Game1).GetField("arena", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game); }
        }

        private static Player me
        {
            get { return arena.playerArray[0]; }
        }

        private static int coins
        {
            // The static field holds a byte, so it is unboxed as byte before being widened to int.
            get { return (byte)typeof(MyInfo).GetField("yellowBoy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        // Steps the game until done holds, as the frames go on while a command makes its round trip.
        private static void StepUntil(Func<bool> done)
        {
            // The loop allows at most 1500 steps with 10 ms sleeps, so at least 15 s. The final
            // assert turns a timeout into a failure instead of a hang.
            for (int i = 0; i < 1500 && !done(); i++)
            {
                game.Step();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        private static void Walk(Keys key, Func<bool> arrived)
        {
            // The key is held for at most 200 frames, then released for one frame. Arrival is
            // never asserted here; the caller's later checks catch a walk that fell short.
            for (int i = 0; i < 200 && !arrived(); i++)
                game.Step(key);
            game.Step();
        }

        private static void Press(Keys key)
        {
            // One frame down and one up, so the game sees a single press and release.
            game.Step(key);
            game.Step();
        }

        // How far one step to the left takes the player.
        private static float Stride()
        {
            float x = me.position.X;
            Press(Keys.Left);
            // The change covers both frames of one Press. For example, it is 4 after the fast
            // shoe, and 0 when a Left press moves nothing.
            return x - me.position.X;
        }

        [Fact]
        public void PickupsGoThroughTheServerGivenAddressAndAreCounted()
        {
            Walk(Keys.Down, () => me.lineAndRow.X == 1);        // onto the ice just below the start
            // Walking onto the ice must leave exactly one item in the bar, with value 1 at head,
            // before the cell is checked.
            StepUntil(() => MyInfo.length == 1 && MyInfo.article[MyInfo.head] == 1);
            Assert.Equal(0, arena.article.article[1, 0]);

            Walk(Keys.Down, () => me.position.Y >= 150);
            Walk(Keys.Right, () => me.lineAndRow.Y == 3);       // onto the coin at row 4, column 3
            StepUntil(() => coins == 1);
            Assert.Equal(0, arena.article.article[4, 3]);
            Assert.Equal(1, MyInfo.length);
        }

        [Fact]
        public void ItemsUsedWithTheKeysComeBackToTheirTargets()
        {
            // The bar is emptied directly because items left by the previous test would shift
            // every slot used below.
            MyInfo.head = MyInfo.length = 0;
            MyInfo.addArticle(1);       // ice
            MyInfo.addArticle(31);      // fast shoe
            MyInfo.addArticle(4);       // slow shoe
            MyInfo.addArticle(4);

            Press(Keys.Space);          // on the player itself
            StepUntil(() => me.getStatus() == 1);
            float x = me.position.X;
            Press(me.getDirection() == 2 ? Keys.Right : Keys.Left);    // frozen, it only turns
            Assert.Equal(x, me.position.X);
            StepUntil(() => me.getStatus() == 0);                      // until the turn comes back

            // Q, W and E act on players 0, 1 and 2 in turn. They use the fast shoe and then the
            // two slow shoes in the order added. With four items added and four used, the bar ends
            // empty.
            Press(Keys.Q);
            StepUntil(() => arena.playerArray[0].getSpeedValue() == 4);
            Press(Keys.W);
            StepUntil(() => arena.playerArray[1].getSpeedValue() == 1);
            Press(Keys.E);
            StepUntil(() => arena.playerArray[2].getSpeedValue() == 1);
            Assert.Equal(0, MyInfo.length);
        }

        [Fact]
        public void ThePlayerWalksAtTheSpeedThatItsShoesGive()
        {
            Article.useFastShoe(me);
            // This depends on player 0 being me. The fast shoe gives stride 4, matching the speed
            // value 4 the previous test waited for.
            Assert.Equal(4, Stride());
        }

        [Fact]
        public void TheItemBarHoldsTenItems()
        {
            MyInfo.head = MyInfo.length = 0;
            // Eleven items go in, but length stays 10 and the first item stays at head, so the
            // extra one is refused rather than pushing out the oldest.
            MyInfo.addArticle(1);
            for (int i = 0; i < 10; i++)
                MyInfo.addArticle(4);
            Assert.Equal(10, MyInfo.length);
            Assert.Equal(1, MyInfo.article[MyInfo.head]);
            // The bar is reset again so later tests start with it empty.
            MyInfo.head = MyInfo.length = 0;
        }

        [Fact]
        public void APeerIsSeenWalkingTheWayItsCommandSays()
        {
            Player peer = arena.playerArray[1];
            // The command is sent by UDP to local port 9052, and the loop below only sleeps: the
            // game is never stepped, so the peer's speeds must change off the frame loop.
            byte[] command = new byte[CommandQueue.commandLength];
            command[3] = 1 << 6;                // player 1
            command[8] = 0x3B;                  // right at 3, up at 3
            using (UdpClient udp = new UdpClient())
                udp.Send(command, command.Length, "127.0.0.1", 9052);
            // This waits at most 500 × 10 ms, so 5 s.
            for (int i = 0; i < 500 && peer.getSpeedV() == 0; i++)
                Thread.Sleep(10);
            Assert.Equal(3, peer.getSpeedH());
            // Up at 3 shows as a vertical speed of -3.
            Assert.Equal(-3, peer.getSpeedV());
        }

        [Fact]
        public void AtTheTimeLimitPlayStopsAndTheServerSeesTheClientLeave()
        {
            TextWriter stdout = Console.Out;
            StringWriter console = new StringWriter();
            // The server thread writes to the console too. Locking the synchronized wrapper, which
            // locks on itself, keeps its writes out while the StringWriter is read below.
            TextWriter output = TextWriter.Synchronized(console);
            Console.SetOut(output);
            try
            {
                Client.Timer.sleepTime = 100;       // the match time, shortened
                // Once TimerSleep returns, a Left press must no longer move the player at all.
                Client.Timer.TimerSleep();
                Assert.Equal(0, Stride());
                StepUntil(() => { lock (output) return console.ToString().Contains("client disconnected"); });
            }
            finally
            {
                // The console is restored even when an assert fails, so later tests write to the
                // real output.
                Console.SetOut(stdout);
            }
        }
    }
}

namespace Tests
{
    public class CommandQueueTests
    {
        // A command stamped with the time left, in ms, in bytes 0 to 2.
        private static byte[] Stamped(int timeLeft)
        {
            // The time takes 20 bits: byte 0 holds t / 4096, byte 1 the next 8 bits, and the high
            // nibble of byte 2 the low 4 bits, leaving its low nibble 0. For example, 5000 gives
            // 1, 56 and 8 << 4 = 128, and TimeLeft gives back 4096 + 896 + 8 = 5000. Times of
            // 1048576 or more lose their top bits in byte 0.
            byte[] command = new byte[CommandQueue.commandLength];
            command[0] = (byte)(timeLeft / 4096);
            command[1] = (byte)(timeLeft % 4096 / 16);
            command[2] = (byte)(timeLeft % 16 << 4);
            return command;
        }

        private static int TimeLeft(byte[] command)
        {
            return command[0] * 4096 + command[1] * 16 + (command[2] >> 4);
        }

        [Fact]
        public void CommandsComeOutEarliestFirstAllRoundTheRing()
        {
            CommandQueue queue = new CommandQueue();
            // The test runs 1000 rounds (t = 3000, 2997, …, 3), each adding three and taking
            // three, so the queue is empty at the start of every round. The most time left always
            // comes out first, whatever the order added.
            for (int t = 3000; t > 0; t -= 3)
            {
                queue.addCommand(Stamped(t));
                queue.addCommand(Stamped(t + 2));       // sent before the others, it came last but one
                queue.addCommand(Stamped(t + 1));
                Assert.Equal(t + 2, TimeLeft(queue.getCommand()));
                Assert.Equal(t + 1, TimeLeft(queue.getCommand()));
                Assert.Equal(t, TimeLeft(queue.getCommand()));
            }
        }

        [Fact]
        public void AResendFindsTheLastCommandSaved()
        {
            CommandQueue queue = new CommandQueue();
            byte[] sent = Stamped(5000);
            queue.addSave(sent);
            // The saved command is looked up by byte 0 (1 for 5000) and checked on byte 1 (56).
            Assert.Equal(sent[1], queue.getBackCommand(sent[0])[1]);
        }
    }
}
