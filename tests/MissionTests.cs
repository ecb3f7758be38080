/*
 * Checks the mission text each generator type writes. Generate configures a generator with a fixed
 * name, intel, map and four groups, then runs its non-public build steps by reflection and returns
 * the text. Small regex helpers read that text by its tab indentation: Items cuts the item blocks
 * out of a top-level class, GroupsOf filters them by side, Units picks the unit blocks of a group,
 * Values reads key=value entries and Position parses a position. Each test asserts on groups,
 * waypoint types, triggers, markers, header, intel, addons or number format. Tests that add maps
 * or spawns to the shared DataManager reload it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AnvilMG;
using AnvilMG.Generators;
using AnvilMG.Models;
using AnvilMG.Sources;
using Xunit;

namespace MissionGenerator.Tests
{
    /// <summary>
    /// Sets a generator up as MainWindow.NewMissionWizardFinish does, then runs what Generate runs.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// Shared singleton: the constructor reloads it so spawns added by another test do not
        /// reach this one.
        /// </summary>
        private readonly DataManager _dm = DataManager.Instance;

        public MissionTests()
        {
            _dm.LoadObjects();
        }

        /// <summary>
        /// mapName must name a map in DataManager.Maps, since its addons are read before any group
        /// is built. bluforWaypoints is passed on as GenerateBluforWaypoints.
        /// </summary>
        internal static string Generate(MissionGeneratorType type, bool bluforWaypoints = true, string mapName = "chernarus")
        {
            var generator = GeneratorFactory.Build(type);
            generator.Name = "Dawn";
            generator.Description = "Take the hill";
            var intel = new Intel();
            intel.StartWeather = 0.4;
            intel.ForecastWeather = 0.7;
            intel.MissionStart = new DateTime(2010, 6, 15, 5, 30, 0);
            generator.MissionIntel = intel;
            generator.MapName = mapName;
            foreach (var a in DataManager.Instance.GetMap(generator.MapName).Addons)
            {
                generator.RequireAddon(a);
            }
            // These four groups are the two WEST and two EAST groups that later tests count. The
            // ten unit ids and the anvilGroup indexes 0 to 3 follow this order.
            generator.BuildGroup("USMC_FireTeam", "WEST");
            generator.BuildGroup("USMC_Pair", "WEST");
            generator.BuildGroup("RU_FireTeam", "EAST");
            generator.BuildGroup("RU_Pair", "EAST");
            generator.GenerateBluforWaypoints = bluforWaypoints;

            // The steps run in the listed order. They are non-public and found by name, so a
            // renamed method makes GetMethod return null and the call fail with a
            // NullReferenceException.
            foreach (var step in new[] { "BuildMissionData", "ToSQM" })
            {
                try
                {
                    typeof(BaseGenerator).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(generator, null);
                }
                catch (TargetInvocationException e)
                {
                    // Rethrowing the inner exception makes a failing test report the generator's
                    // own error instead of the reflection wrapper.
                    throw e.InnerException;
                }
            }
            return generator.MissionText;
        }

        /// <summary>
        /// The item blocks of one class of the Mission: Groups, Markers or Sensors.
        /// </summary>
        private static List<string> Items(string text, string section)
        {
            // The section spans from its class line at one tab to the first line that is a tab
            // followed by "};". If the section is absent, Groups[1].Value is an empty string, so
            // Items returns an empty list, which the Assert.Empty checks on Markers rely on.
            var body = Regex.Match(text, "\tclass " + section + "\r?\n\t\\{(.*?)\n\t\\};", RegexOptions.Singleline).Groups[1].Value;
            // The closing pattern needs "};" after exactly two tabs. Deeper closings such as four
            // tabs then "};" do not end a block, so nested units and waypoints stay inside their
            // item.
            return Regex.Matches(body, "\t\tclass Item\\d+(.*?)\n\t\t\\};", RegexOptions.Singleline).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        private static List<string> GroupsOf(string text, string side)
        {
            // The side entry is matched with spaces around "=", unlike the key=value form that
            // Values reads.
            return Items(text, "Groups").Where(g => g.Contains("side = \"" + side + "\";")).ToList();
        }

        private static List<string> Values(string block, string key)
        {
            // A key counts only right after a tab, and the value is either quoted (group 1) or
            // runs up to the semicolon (group 2). Joining both groups gives whichever matched:
            // "\ttype=\"SAD\";" gives SAD, and "\tposition[]={1,2,3};" gives {1,2,3}. Entries of
            // nested blocks are matched too, so over a group this collects its waypoints' entries.
            return Regex.Matches(block, "\t" + Regex.Escape(key) + "=(?:\"([^\"]*)\"|([^;\r\n]*));").Cast<Match>().Select(m => m.Groups[1].Value + m.Groups[2].Value).ToList();
        }

        private static List<string> Units(string group)
        {
            // Only four-tab items with a vehicle entry count as units, so other items at that
            // depth in the group are left out.
            return Regex.Matches(group, "\t\t\t\tclass Item\\d+(.*?)\n\t\t\t\t\\};", RegexOptions.Singleline).Cast<Match>().Select(m => m.Groups[1].Value).Where(u => u.Contains("vehicle=")).ToList();
        }

        private static double[] Position(string unit)
        {
            // double.Parse uses the current culture, so this is only called outside a
            // CultureScope.
            return Values(unit, "position[]").Single().Trim('{', '}').Split(',').Select(double.Parse).ToArray();
        }

        [Fact]
        public void RandomMissionPlacesEveryGroupWithoutWaypointsOrTriggers()
        {
            var text = Generate(MissionGeneratorType.RandomMission);

            var groups = Items(text, "Groups");
            Assert.Equal(4, groups.Count);
            var spawns = DataManager.Instance.Spawns;
            // Each unit must share a spawn's third coordinate exactly and lie within 9 of its X.
            // For a spawn at X=100, unit X values from 91 to 109 pass.
            Assert.All(groups.SelectMany(Units).Select(Position), p => Assert.Contains(spawns, s => Math.Abs(s.X - p[0]) <= 9 && s.Z == p[2]));
            Assert.DoesNotContain("class Waypoints", text);
            Assert.DoesNotContain("class Sensors", text);
        }

        [Fact]
        public void DefendMissionSendsEastAtWestAndEndsOnEitherSideGone()
        {
            var text = Generate(MissionGeneratorType.DefensiveMission);

            Assert.All(GroupsOf(text, "EAST"), g => Assert.Equal(new[] { "SAD" }, Values(g, "type")));
            Assert.All(GroupsOf(text, "WEST"), g => Assert.Equal(new[] { "GUARD" }, Values(g, "type")));
            var triggers = Items(text, "Sensors");
            // The three lists are read trigger by trigger. The first trigger is END1 when no EAST
            // is present, and the second is LOOSE when no WEST is present.
            Assert.Equal(new[] { "END1", "LOOSE" }, triggers.SelectMany(t => Values(t, "type")));
            Assert.Equal(new[] { "EAST", "WEST" }, triggers.SelectMany(t => Values(t, "activationBy")));
            Assert.Equal(new[] { "NOT PRESENT", "NOT PRESENT" }, triggers.SelectMany(t => Values(t, "activationType")));
            Assert.Empty(Items(text, "Markers"));

            // Without WEST waypoints, the WEST groups carry no type entries, and a single marker
            // named Defend Alpha appears where the previous run had none.
            text = Generate(MissionGeneratorType.DefensiveMission, false);
            Assert.All(GroupsOf(text, "WEST"), g => Assert.Empty(Values(g, "type")));
            Assert.Equal(new[] { "Defend Alpha" }, Items(text, "Markers").SelectMany(m => Values(m, "text")));
        }

        [Fact]
        public void CaptureMissionSendsWestAtEastHoldingTheDatum()
        {
            var text = Generate(MissionGeneratorType.CaptureMission);

            Assert.All(GroupsOf(text, "WEST"), g => Assert.Equal(new[] { "SAD" }, Values(g, "type")));
            Assert.All(GroupsOf(text, "EAST"), g =>
            {
                Assert.Equal(new[] { "MOVE" }, Values(g, "type"));
                // The EAST waypoint's activation calls a task function, which is why the checks
                // below expect a logic group with FunctionsManager and the ca_modules_functions
                // addon.
                Assert.Matches("bis_fnc_task(Patrol|Defend)", Values(g, "expActiv").Single());
            });
            var logic = GroupsOf(text, "LOGIC").Single();
            Assert.Equal(new[] { "FunctionsManager" }, Values(logic, "vehicle"));
            Assert.Empty(Values(logic, "type"));
            Assert.Contains("\t\t\"ca_modules_functions\",", text);
            var triggers = Items(text, "Sensors");
            Assert.Equal(new[] { "END1", "LOOSE" }, triggers.SelectMany(t => Values(t, "type")));
            // END1 fires only when WEST units are in the trigger's list and EAST units are not.
            Assert.Contains("(west countSide thislist > 0) and (east countSide thislist == 0);", triggers[0]);

            text = Generate(MissionGeneratorType.CaptureMission, false);
            Assert.All(GroupsOf(text, "WEST"), g => Assert.Empty(Values(g, "type")));
            Assert.Equal(new[] { "Capture Alpha" }, Items(text, "Markers").SelectMany(m => Values(m, "text")));
        }

        [Fact]
        public void PatrolMissionLeadsWestThroughThreeSynchronisedObjectives()
        {
            var text = Generate(MissionGeneratorType.PatrolMission);

            Assert.All(GroupsOf(text, "WEST"), g =>
            {
                Assert.Equal(new[] { "SAD", "SAD", "SAD" }, Values(g, "type"));
                // The three SAD waypoints are synchronized with triggers 0, 1 and 2 in turn. The
                // loop below checks each trigger's side of that link.
                Assert.Equal(new[] { "{0}", "{1}", "{2}" }, Values(g, "synchronizations[]"));
            });
            var triggers = Items(text, "Sensors");
            Assert.Equal(4, triggers.Count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(new[] { "{" + i + "}" }, Values(triggers[i], "synchronizations[]"));
                Assert.Empty(Values(triggers[i], "type"));
                Assert.StartsWith("anvilCapture" + (i + 1) + " = 1;", Values(triggers[i], "expActiv").Single());
            }
            Assert.Equal(new[] { "END1" }, Values(triggers[3], "type"));
            // The fourth trigger ends the mission once all three capture variables set by the
            // first three triggers equal 1.
            Assert.Equal(new[] { "(anvilCapture1 == 1) and (anvilCapture2 == 1) and (anvilCapture3 == 1);" }, Values(triggers[3], "expCond"));
            Assert.Equal(new[] { "Objective Alpha", "Objective Bravo", "Objective Charlie" }, Items(text, "Markers").SelectMany(m => Values(m, "text")));

            // Alpha is the objective nearest the start; the shipped junction start is nearer the
            // east urban point than the hilltop, so the order changes when that point is drawn.
            for (int n = 0; n < 10; n++)
            {
                // Spawns are drawn at random, so ten runs are made. Distances are squared over the
                // first and third coordinates, with the middle one left out, and the first marker
                // (Alpha) must be the nearest.
                text = Generate(MissionGeneratorType.PatrolMission);
                var start = Position(Units(GroupsOf(text, "WEST")[0])[0]);
                var distances = Items(text, "Markers").Select(Position).Select(p => Math.Pow(p[0] - start[0], 2) + Math.Pow(p[2] - start[2], 2)).ToList();
                Assert.Equal(distances.Min(), distances[0]);
            }

            // A hilltop without urban points near it is not tried again: a next attempt draws
            // another hilltop.
            _dm.Maps.Add(new Map { MapName = "utes" });
            // The hilltop at X=0 is at least 10000 from every urban point. The hilltop at 10000
            // has urban points 600 away, at (10600, 0) and at Z=600, and the junction at 11500 is
            // 1500 from it.
            foreach (var s in new[] { new Spawn { X = 0, SpawnType = SpawnType.Hilltop }, new Spawn { X = 10000, SpawnType = SpawnType.Hilltop },
                new Spawn { X = 10600, SpawnType = SpawnType.Urban }, new Spawn { X = 10000, Z = 600, SpawnType = SpawnType.Urban }, new Spawn { X = 11500, SpawnType = SpawnType.RoadJunction } })
            {
                s.MapName = "utes";
                _dm.Spawns.Add(s);
            }
            try
            {
                for (int n = 0; n < 20; n++)
                {
                    // Twenty runs make it likely that the hilltop at 0 is drawn in some of them,
                    // and every run must still end with three objective markers.
                    Assert.Equal(3, Items(Generate(MissionGeneratorType.PatrolMission, true, "utes"), "Markers").Count);
                }
            }
            finally
            {
                // Reloading drops the utes map and spawns even if an assertion failed.
                _dm.LoadObjects();
            }
        }

        [Fact]
        public void AirPatrolMissionStartsWestByTheAirfield()
        {
            var text = Generate(MissionGeneratorType.AirPatrolMission);

            // The units are compared with this one pick, so the test relies on it being the
            // airfield the generator started from.
            var airfield = DataManager.Instance.GetRandomSpawn("chernarus", SpawnType.Airfield);
            var west = GroupsOf(text, "WEST");
            Assert.Equal(2, west.Count);
            // Every WEST unit must be between 1 and 50 from that airfield, near it but not on its
            // exact point.
            Assert.All(west.SelectMany(Units).Select(Position), p => Assert.InRange(Math.Sqrt(Math.Pow(p[0] - airfield.X, 2) + Math.Pow(p[2] - airfield.Z, 2)), 1, 50));
        }

        [Fact]
        public void EveryMissionSharesHeaderIntelAndUnitBlocks()
        {
            var text = Generate(MissionGeneratorType.DefensiveMission);

            Assert.StartsWith("//" + Environment.NewLine, text);
            // The description goes on its own comment line, indented by six spaces, after an empty
            // "// DESCRIPTION: " line.
            Assert.Contains("// NAME: Dawn" + Environment.NewLine + "// MAP: chernarus" + Environment.NewLine + "// DESCRIPTION: " + Environment.NewLine + "//      Take the hill" + Environment.NewLine, text);
            // The lazy match ends at the first tab followed by "};", so this reads the whole Intel
            // class only while it has no nested class.
            var intel = Regex.Match(text, "\tclass Intel(.*?)\t\\};", RegexOptions.Singleline).Value;
            // Weather is written as 0.4 and 0.7, and the date parts are written without zero
            // padding (6, 5, not 06, 05).
            Assert.Equal(new[] { "0.4", "0.7", "2010", "6", "15", "5", "30" },
                new[] { "startWeather", "forecastWeather", "year", "month", "day", "hour", "minute" }.Select(k => Values(intel, k).Single()));
            // The same Intel block must appear four times in the text.
            Assert.Equal(4, Regex.Matches(text, Regex.Escape(intel)).Count);

            var groups = Items(text, "Groups");
            var units = new List<string>();
            for (int g = 0; g < groups.Count; g++)
            {
                var unitBlocks = Units(groups[g]);
                Assert.Equal(Enumerable.Range(0, unitBlocks.Count).Select(i => "anvilGroup" + g + "_" + i), unitBlocks.Select(u => Values(u, "text").Single()));
                Assert.Equal(new[] { 1 }.Concat(Enumerable.Repeat(0, unitBlocks.Count - 1)), unitBlocks.Select(u => u.Contains("leader = 1;") ? 1 : 0));
                Assert.EndsWith("anvilGroup" + g + " = group this;", Values(unitBlocks[0], "init").Single());
                Assert.All(unitBlocks.Skip(1), u => Assert.Empty(Values(u, "init")));
                units.AddRange(unitBlocks);
            }
            // Index 5 is the leader of group 2, so groups 0 and 1 hold five units between them.
            // The template's own init comes before the group assignment.
            Assert.Equal("this setBehaviour 'SAFE';anvilGroup2 = group this;", Values(units[5], "init").Single());
            var ids = units.Select(u => Values(u, "id").Single()).ToList();
            Assert.Equal(10, ids.Distinct().Count());
            // Azimuth is written with exactly six decimals, as in 123.456789.
            Assert.All(units, u => Assert.Matches("^\\d+\\.\\d{6}$", Values(u, "azimut").Single()));

            var addons = Regex.Match(text, "\taddOns\\[\\]=\r?\n\t\\{(.*?)\t\\};", RegexOptions.Singleline).Groups[1].Value;
            // The map's addon comes first, then the unit addons, each listed once.
            Assert.Equal(new[] { "chernarus", "ca_characters2", "ca_characters_e" }, Regex.Matches(addons, "\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));

            // Under a culture with a decimal comma, numbers are still written with a point.
            using (new CultureScope("de-DE"))
            {
                text = Generate(MissionGeneratorType.PatrolMission);
            }
            // Each position must be three numbers with point decimals, so a decimal comma would
            // show up as a fourth number and fail the match.
            Assert.All(Regex.Matches(text, "position\\[\\]=(.*);").Cast<Match>(), m => Assert.Matches("^\\{-?[\\d.]+,-?[\\d.]+,-?[\\d.]+\\}$", m.Groups[1].Value));
            // Weather, skill and azimut values must not contain a comma.
            Assert.DoesNotMatch("(Weather|skill|azimut)=[^;]*,", text);
        }
    }
}
