/*
 * Tests of the obb_check scene, which runs before the title. Whether main.obb exists under
 * DataDir/obb, and the STORAGE_PERMISSION environment variable, decide what it does. A missing
 * file shows a download offer, a refused permission shows the permission panel and waits, and a
 * present file goes straight to the title.
 */
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The expansion-file check before the title.</summary>
    public class ObbCheckJobTests : GameTest
    {
        private string MainObb
        {
            // The expansion file's expected location under the test data folder.
            get { return Path.Combine(DataDir, "obb", "main.obb"); }
        }

        [Fact]
        public void AMissingExpansionFileIsOfferedFetchedOnTheClickThenTheTitleShows()
        {
            Launcher.Start("obb_check");
            Player.Run(1f);
            string screen = Player.Screen();
            Assert.Contains("\"THE GAME DATA MUST BE DOWNLOADED\"", screen);
            // Neither a skip option nor the permission panel appears next to the download offer.
            Assert.DoesNotContain("SkipDownload", screen);
            Assert.DoesNotContain("PermissionInfo", screen);

            Assert.True(Player.Click("Canvas/DownloadOBB/Download"));
            Player.Run(2f);

            // The click writes the file where MainObb points, and the title then loads.
            Assert.True(File.Exists(MainObb));
            Assert.Equal("title", Application.loadedLevelName);
            Assert.Contains("\"PRESS START\"", Player.Screen());
        }

        [Fact]
        public void ARefusedStoragePermissionShowsItsPanelAndTheCheckWaits()
        {
            // The "denied" value makes the storage permission count as refused for this launch.
            System.Environment.SetEnvironmentVariable("STORAGE_PERMISSION", "denied");
            Launcher.Start("obb_check");
            Player.Run(1f);
            Assert.Contains("\"ALLOW ACCESS TO STORAGE TO READ THE GAME DATA\"  (Canvas/PermissionInfo/Message)", Player.Screen());
            // Without the permission, the download offer is never shown.
            Assert.DoesNotContain("DownloadOBB", Player.Screen());
        }

        [Fact]
        public void APresentExpansionFileGoesStraightToTheTitle()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(MainObb));
            // An empty file is enough, because the check tests only that the file exists.
            File.WriteAllBytes(MainObb, new byte[0]);
            Launcher.Start("obb_check");
            Player.Run(0.5f);

            Assert.Equal("title", Application.loadedLevelName);
            Assert.Contains("[OBBDownloadManager] downloading file://" + MainObb, Player.Log);
            Assert.DoesNotContain(Player.Log, l => l.StartsWith("[GooglePlayDownloader]"));
        }
    }
}
