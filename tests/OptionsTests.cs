using System;
using System.IO;
using AnvilMG.Properties;
using Xunit;

namespace MissionGenerator.Tests
{
    public class OptionsTests
    {
        // A start of its own, with the program's config beside it (this exe's .config is
        // src/App.config): with three arguments it sets the options as MainWindow's handlers do
        // and saves; with none it writes them as WindowLoaded reads them.
        internal static void Main(string[] args)
        {
            if (args.Length == 3)
            {
                Settings.Default.setExportFolder = int.Parse(args[0]);
                Settings.Default.syncScriptsOnLoad = int.Parse(args[1]);
                Settings.Default.Save();
                Settings.Default.setMissionFolder = args[2];
                Settings.Default.Save();
            }
            File.WriteAllText("options.txt", Settings.Default.setExportFolder + " " + Settings.Default.syncScriptsOnLoad + " " + Settings.Default.setMissionFolder);
        }

        private static string Start(params string[] args)
        {
            var domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.ExecuteAssembly(typeof(OptionsTests).Assembly.Location, args);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            return File.ReadAllText("options.txt");
        }

        [Fact]
        public void SavedOptionsComeBackAtTheNextStart()
        {
            var old = Start().Split(new[] { ' ' }, 3);
            try
            {
                Start("1", "1", "/tmp/missions");
                Assert.Equal("1 1 /tmp/missions", Start());
            }
            finally
            {
                Start(old);
                File.Delete("options.txt");
            }
        }
    }
}
