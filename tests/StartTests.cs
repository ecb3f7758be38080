/*
 * Checks that LoadObjects reads the shipped data files first and then appends entries from
 * data/custom_units.json, flagging only those entries as custom. The assembly attribute turns off
 * parallel runs, since all test classes share DataManager.Instance, the data files and the feed
 * port.
 */
using System.IO;
using System.Linq;
using AnvilMG;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MissionGenerator.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadObjectsReadsShippedDataThenCustomEntries()
        {
            using (new DataFolderCopy())
            {
                // The custom entry is written before LoadObjects so that it is read in along with
                // the shipped data.
                File.WriteAllText("data/custom_units.json", "[{\"Side\":\"EAST\",\"ArmaName\":\"RU_Officer\",\"AnvilName\":\"My_Officer\"}]");
                var dm = DataManager.Instance;
                dm.LoadObjects();

                Assert.Equal(new[] { "chernarus" }, dm.Maps.Select(m => m.MapName));
                Assert.Equal(6, dm.Spawns.Count);
                Assert.Equal(new[] { "USMC_FireTeam", "USMC_Pair", "RU_FireTeam", "RU_Pair" }, dm.Groups.Select(g => g.Name));
                Assert.Equal(new[] { "garrison", "reinforce", "briefing" }, dm.Scripts.Select(s => s.Title));
                Assert.Equal(7, dm.Units.Count);
                // The total of 7 is 6 shipped units plus the custom one, which comes last because
                // custom entries are read after the shipped files.
                Assert.Equal("My_Officer", dm.Units.Last().AnvilName);
                Assert.Equal(new[] { "My_Officer" }, dm.Units.Where(u => u.CustomObject).Select(u => u.AnvilName));
                // No custom spawn file is written, so no spawn carries the custom flag.
                Assert.DoesNotContain(dm.Spawns, s => s.CustomObject);
            }
        }
    }
}
