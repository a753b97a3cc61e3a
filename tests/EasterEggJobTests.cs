/*
 * Drives the easter egg scene by clicks and reads its screen text after each one. The card pager
 * moves forward and back through three cards, and the map button appears once the last card is
 * reached.
 */
using Host;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The easter egg's card viewer.</summary>
    public class EasterEggJobTests : GameTest
    {
        private static void Click(string p_path, float p_wait)
        {
            Assert.True(Player.Click(p_path));
            Player.Run(p_wait);
        }

        [Fact]
        public void CardsArePagedAndTheMapButtonComesAfterTheLast()
        {
            Launcher.Start("easter_egg");
            Player.Run(1f);
            Assert.Contains("CARD 1 OF 3", Player.Screen());

            // Two Next clicks only 0.1 s apart move the pager by a single card, from card 1 to
            // card 2.
            Click("Canvas/Next", 0.1f);
            Click("Canvas/Next", 1.2f);
            Assert.Contains("CARD 2 OF 3", Player.Screen());
            Assert.DoesNotContain("CARD 1 OF 3", Player.Screen());

            Click("Canvas/Next", 1.2f);
            Assert.DoesNotContain("[button] Canvas/Map", Player.Screen());
            Click("Canvas/Next", 0.5f);
            Assert.Contains("CARD 3 OF 3", Player.Screen());
            Assert.Contains("[button] Canvas/Map", Player.Screen());

            Click("Canvas/Previous", 1.5f);
            Assert.Contains("CARD 2 OF 3", Player.Screen());
        }
    }
}
