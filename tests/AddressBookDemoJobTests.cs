/*
 * Starts the title scene with AddressBookDemo and, after two seconds of play, checks that the
 * screen shows the demo's disabled-feature line under the object path AddressBookDemo.
 */
using Host;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class AddressBookDemoJobTests : GameTest
    {
        [Fact]
        public void DemoDroppedIntoTheTitleShowsItsFeatureIsDisabled()
        {
            Launcher.Start("title", "AddressBookDemo");
            Player.Run(2f);

            Assert.Contains("\"AddressBookDemo: this feature is disabled\"  (AddressBookDemo)", Player.Screen());
        }
    }
}
