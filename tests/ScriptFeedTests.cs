/*
 * Starts a local FeedServer on port 18085 that serves the "feed" folder, and points the feedUrl
 * setting at it, so Script downloads and feed fetches reach it. xUnit creates a new instance for
 * each test, so every test starts its own server and Dispose stops it. Download wraps the
 * event-based Script.Download as a blocking call that yields true, false or null.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using AnvilMG;
using AnvilMG.Models;
using AnvilMG.Properties;
using ScriptFeed;
using Xunit;

namespace MissionGenerator.Tests
{
    public class ScriptFeedTests : IDisposable
    {
        private readonly FeedServer _feed = new FeedServer("http://localhost:18085/", "feed");

        public ScriptFeedTests()
        {
            _feed.Start();
            Settings.Default["feedUrl"] = "http://localhost:18085/";
            DataManager.Instance.LoadObjects();
        }

        public void Dispose()
        {
            _feed.Stop();
        }

        private static bool? Download(Script script)
        {
            bool? result = null;
            var done = new ManualResetEvent(false);
            // The handler is attached before Download starts, so a completion that fires quickly
            // is not missed.
            script.DownloadComplete += (sender, success) =>
            {
                result = success;
                done.Set();
            };
            script.Download();
            // On timeout, WaitOne returns false and result stays null, which fails both
            // Assert.True and Assert.False.
            done.WaitOne(TimeSpan.FromSeconds(20));
            return result;
        }

        [Fact]
        public void DownloadWritesTheServedScriptOrReportsFailure()
        {
            var script = DataManager.Instance.Scripts.Single(s => s.Title == "reinforce");
            Assert.False(script.IsLocal);
            try
            {
                Assert.True(Download(script));
                Assert.Equal(File.ReadAllText("feed/reinforce.sqf"), File.ReadAllText("scripts/reinforce.sqf"));
                // The local revision takes the value the served feed gives for this script.
                Assert.Equal(2, script.LocalRevision);
                Assert.True(script.IsLocal);
            }
            finally
            {
                // Deleting the file keeps "reinforce" non-local for other tests, which IsLocal at
                // the start relies on.
                File.Delete("scripts/reinforce.sqf");
            }

            // The server has no "missing" file, so the download reports false and leaves no file
            // behind.
            var missing = new Script { Title = "missing", Slug = "missing" };
            Assert.False(Download(missing));
            Assert.False(File.Exists("scripts/missing.sqf"));
        }

        [Fact]
        public void UpdateWritesTheFeedAndReloadsTheScripts()
        {
            using (new DataFolderCopy())
            {
                // As MainWindow.StartScriptFeedUpdate fetches it and FeedUpdateCompleteHandler
                // writes it.
                var feed = new WebClient().DownloadString(new Uri(Settings.Default.feedUrl + "feed"));
                var sw = new StreamWriter("data/scripts.json", false);
                sw.Write(feed);
                sw.Close();
                DataManager.Instance.ReloadScripts();

                var scripts = DataManager.Instance.Scripts;
                // This order differs from the shipped load order, so the list now follows the
                // fetched feed.
                Assert.Equal(new[] { "briefing", "garrison", "reinforce" }, scripts.Select(s => s.Title));
                Assert.Equal(new[] { 1, 3, 2 }, scripts.Select(s => s.Revision));
                Assert.Equal(new[] { false, true, false }, scripts.Select(s => s.IsLocal));
                // "garrison" is local at revision 3, matching the feed's revision.
                Assert.Equal(3, scripts[1].LocalRevision);
            }
        }

        [Fact]
        public void ScriptRefusesATitleWithFolderParts()
        {
            Assert.Throws<InvalidOperationException>(() => new Script { Title = "../data/maps" });
        }
    }
}
