/*
 * Exercises the DataManager singleton against the shipped data files. The save test adds one
 * custom map, spawn, unit and group. It writes and reloads them under a decimal-comma culture
 * inside a DataFolderCopy, checks that each comes back once and whole, and then checks that a
 * deleted custom map stays gone. The pick-list test adds a custom map and unit and reads the lists
 * the way a property grid would, through each property's ItemsSourceAttribute. xUnit builds the
 * class anew for every test, so the constructor's LoadObjects gives each test freshly loaded data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AnvilMG;
using AnvilMG.Models;
using AnvilMG.Sources;
using Newtonsoft.Json;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xunit;

namespace MissionGenerator.Tests
{
    public class DataManagerTests
    {
        /// <summary>
        /// One instance is shared by every test in the run, so entries a test adds stay until a
        /// LoadObjects call or a DataFolderCopy restores the data.
        /// </summary>
        private readonly DataManager _dm = DataManager.Instance;

        public DataManagerTests()
        {
            _dm.LoadObjects();
        }

        /// <summary>
        /// The reloaded list must hold as many entries as the list held before the reload, with
        /// exactly one custom entry, and that entry must be last. Comparing JSON checks that every
        /// serialized property survived the write and read, not just the name.
        /// </summary>
        private static void AssertCustomCameBack<T>(List<T> before, List<T> after, T added) where T : BaseMissionModel<T>
        {
            Assert.Equal(before.Count, after.Count);
            var custom = after.Where(o => o.CustomObject).ToList();
            Assert.Single(custom);
            Assert.Same(custom[0], after.Last());
            Assert.Equal(JsonConvert.SerializeObject(added), JsonConvert.SerializeObject(custom[0]));
        }

        [Fact]
        public void WriteObjectsSavesOnlyCustomEntriesAndLoadObjectsReadsThemBack()
        {
            using (new DataFolderCopy())
            {
                // As the Data Manager's Add buttons make them, then filled in on the grids.
                var map = new Map { CustomObject = true, MapName = "takistan", Addons = new List<string> { "takistan" } };
                var spawn = new Spawn { CustomObject = true, MapName = "takistan", X = 10.5, Y = 2, Z = 30, SpawnType = SpawnType.Airfield };
                var unit = new Unit { CustomObject = true, AnvilName = "My_Officer", ArmaName = "RU_Officer", Side = "EAST", Rank = "MAJOR", Skill = 0.9, X = 1.5, Addons = new List<string> { "ca_characters_e" } };
                var group = new GroupTemplate { CustomObject = true, Name = "HQ", Description = "Officers", Position = "1,2,3" };
                group.Units.Add(new UnitTemplate { AnvilName = "My_Officer", Init = "this allowFleeing 0;" });
                _dm.Maps.Add(map);
                _dm.Spawns.Add(spawn);
                _dm.Units.Add(unit);
                _dm.Groups.Add(group);
                // The list references held before the write are taken here, while they still
                // include the added entries, so their counts are what the reloaded lists must
                // match.
                var maps = _dm.Maps;
                var spawns = _dm.Spawns;
                var units = _dm.Units;
                var groups = _dm.Groups;

                // Saved and read back under a culture with a decimal comma.
                using (new CultureScope("de-DE"))
                {
                    _dm.WriteObjects();
                    _dm.LoadObjects();
                }

                AssertCustomCameBack(maps, _dm.Maps, map);
                AssertCustomCameBack(spawns, _dm.Spawns, spawn);
                AssertCustomCameBack(units, _dm.Units, unit);
                AssertCustomCameBack(groups, _dm.Groups, group);

                // With its last custom map deleted, the map does not come back.
                _dm.Maps.RemoveAll(m => m.CustomObject);
                _dm.WriteObjects();
                _dm.LoadObjects();
                Assert.DoesNotContain(_dm.Maps, m => m.CustomObject);
            }
        }

        [Fact]
        public void PickListsOfferTheMapsAndUnitsHeldIncludingCustomOnes()
        {
            _dm.Maps.Add(new Map { CustomObject = true, MapName = "takistan" });
            _dm.Units.Add(new Unit { CustomObject = true, AnvilName = "My_Officer" });
            try
            {
                // As a property grid finds the pick list: through the property's attribute.
                Func<Type, string, IEnumerable<object>> pickList = (type, property) =>
                    ((IItemsSource)Activator.CreateInstance(type.GetProperty(property).GetCustomAttribute<ItemsSourceAttribute>().Type)).GetValues();

                // Expects the shipped chernarus followed by the added takistan, so the map list
                // follows the order of Maps.
                Assert.Equal(new[] { "chernarus", "takistan" }, pickList(typeof(Spawn), "MapName"));
                // The unit list must equal every AnvilName in Units, in order, custom entry
                // included.
                Assert.Equal(_dm.Units.Select(u => u.AnvilName), pickList(typeof(UnitTemplate), "AnvilName"));
            }
            finally
            {
                // Reloading here removes the added map and unit even when an assertion fails.
                _dm.LoadObjects();
            }
        }
    }
}
