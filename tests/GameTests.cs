using System;
using System.Collections.Generic;
using System.Linq;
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
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => ((IReflectionMethodInfo)t.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }

    [TestCaseOrderer("Tests.DeclarationOrder", "Tests")]
    public class GameTests
    {
        private class TestGame : Game1
        {
            public void Start()
            {
                Initialize();
            }

            public void Step(params Keys[] keys)
            {
                Keyboard.SetKeys(keys);
                Update(new GameTime());
            }
        }

        private static TestGame game;

        public GameTests()
        {
            if (game != null) return;
            ServerTests.StartServer();
            game = new TestGame();
            game.Start();
            Mouse.SetState(700, 500, true);     // a click on start
            game.Step();
            Mouse.SetState(0, 0, false);
        }

        private static Arena arena
        {
            get { return (Arena)typeof(Game1).GetField("arena", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game); }
        }

        private static Player me
        {
            get { return arena.playerArray[0]; }
        }

        private static int coins
        {
            get { return (byte)typeof(MyInfo).GetField("yellowBoy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        // Steps the game until done holds, as the frames go on while a command makes its round trip.
        private static void StepUntil(Func<bool> done)
        {
            for (int i = 0; i < 1500 && !done(); i++)
            {
                game.Step();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        private static void Walk(Keys key, Func<bool> arrived)
        {
            for (int i = 0; i < 200 && !arrived(); i++)
                game.Step(key);
            game.Step();
        }

        [Fact]
        public void PickupsGoThroughTheServerGivenAddressAndAreCounted()
        {
            Walk(Keys.Down, () => me.lineAndRow.X == 1);        // onto the ice just below the start
            StepUntil(() => MyInfo.length == 1 && MyInfo.article[MyInfo.head] == 1);
            Assert.Equal(0, arena.article.article[1, 0]);

            Walk(Keys.Down, () => me.position.Y >= 150);
            Walk(Keys.Right, () => me.lineAndRow.Y == 3);       // onto the coin at row 4, column 3
            StepUntil(() => coins == 1);
            Assert.Equal(0, arena.article.article[4, 3]);
            Assert.Equal(1, MyInfo.length);
        }
    }
}
