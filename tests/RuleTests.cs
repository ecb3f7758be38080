/*
 * Checks DataManager lookups, spawn-distance rules and the SQM text that units and waypoints
 * write, all against the shipped data. Every test reads the same DataManager.Instance. xUnit
 * builds a fresh RuleTests for each fact, so the constructor reloads that data before every test.
 * A test that adds entries reloads again in a finally block, so later tests see only the shipped
 * data.
 */
using System;
using System.Linq;
using AnvilMG;
using AnvilMG.Models;
using AnvilMG.Sources;
using Xunit;

namespace MissionGenerator.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// This is the shared singleton, so list changes made here stay visible to every other test
        /// class until the next LoadObjects.
        /// </summary>
        private readonly DataManager _dm = DataManager.Instance;

        public RuleTests()
        {
            _dm.LoadObjects();
        }

        [Fact]
        public void GetRandomSpawnPicksByTypeAndThrowsWhenTheMapHasNone()
        {
            Assert.Equal(SpawnType.Airfield, _dm.GetRandomSpawn("chernarus", SpawnType.Airfield).SpawnType);

            // The map "utes" gets only an Urban spawn, so a patrol on it finds no spawn of the
            // type it needs; the test expects that gap to surface as ArgumentOutOfRangeException.
            _dm.Maps.Add(new Map { MapName = "utes" });
            _dm.Spawns.Add(new Spawn { MapName = "utes", SpawnType = SpawnType.Urban });
            try
            {
                Assert.Throws<ArgumentOutOfRangeException>(() => MissionTests.Generate(MissionGeneratorType.PatrolMission, true, "utes"));
            }
            finally
            {
                // Reloading drops "utes" and its spawn from the shared lists even when the
                // assertion fails.
                _dm.LoadObjects();
            }
        }

        [Fact]
        public void GetRandomSpawnNearKeepsBothBoundsExclusiveAndGivesNullWhenNothingFits()
        {
            var hilltop = _dm.GetRandomSpawn("chernarus", SpawnType.Hilltop);
            var junction = _dm.Spawns.Single(s => s.SpawnType == SpawnType.RoadJunction);
            // An exact distance of 1500 lets the next three calls probe both bounds right at the
            // edge.
            Assert.Equal(1500.0, junction.DistanceFrom(hilltop));

            // 1499 < 1500 < 1501, so the junction lies strictly inside the range and is returned.
            Assert.Same(junction, _dm.GetRandomSpawnNear(hilltop, 1499, 1501, SpawnType.RoadJunction));
            // A minimum of 1500 excludes a spot at exactly 1500, whatever the -1 maximum permits.
            Assert.Null(_dm.GetRandomSpawnNear(hilltop, 1500, -1, SpawnType.RoadJunction));
            // A maximum of 1500 excludes the same spot from above, so nothing fits and the result
            // is null.
            Assert.Null(_dm.GetRandomSpawnNear(hilltop, 1000, 1500, SpawnType.RoadJunction));
        }

        [Fact]
        public void UnknownMapOrGroupNamesThrow()
        {
            // The wizard gives an empty map name when no map was chosen.
            Assert.Throws<InvalidOperationException>(() => _dm.GetMap(""));
            Assert.Throws<InvalidOperationException>(() => _dm.GetGroup("NoSuchGroup"));
        }

        [Fact]
        public void UnitToSqmLeavesOutDefaultPlayerRankAndAzimuth()
        {
            // These three values count as defaults, so ToSQM writes none of their keys.
            var unit = new Unit { Player = "NON PLAYABLE", Rank = "PRIVATE", Azimuth = -1 };
            var text = unit.ToSQM();
            Assert.DoesNotContain("player=", text);
            Assert.DoesNotContain("rank=", text);
            Assert.DoesNotContain("azimut=", text);

            // A Unit built with no settings writes "PLAY CDG" and SERGEANT, so its own defaults
            // are not the omitted ones; the azimuth is written with six decimals.
            text = new Unit { Azimuth = 12.5 }.ToSQM();
            Assert.Contains("\tplayer=\"PLAY CDG\";", text);
            Assert.Contains("\trank=\"SERGEANT\";", text);
            Assert.Contains("\tazimut=12.500000;", text);

            // A double quote in init text is doubled, as the mission file's strings need.
            Assert.Contains("\tinit=\"hint \"\"Go\"\";\";", new Unit { Init = "hint \"Go\";" }.ToSQM());
        }

        [Fact]
        public void WaypointLeavesOutUnchangedSettingsAndSpacesEnumNames()
        {
            // Only the formation is changed, so every other setting keeps its default value.
            var waypoint = Waypoint.GenerateMove(new Spawn());
            waypoint.Formation = Formations.STAG_COLUMN;
            var text = waypoint.ToSQM();

            // The underscore in the enum name is written as a space.
            Assert.Contains("\tformation=\"STAG COLUMN\";", text);
            Assert.DoesNotContain("combatMode=", text);
            Assert.DoesNotContain("speed=", text);
            Assert.DoesNotContain("combat=", text);

            waypoint.OnActivate = "hint \"Go\";";
            // The activation text doubles its quotes, just as init text does.
            Assert.Contains("\texpActiv=\"hint \"\"Go\"\";\";", waypoint.ToSQM());
        }

        [Fact]
        public void IntelForecastReadsWithinZeroToOne()
        {
            var intel = new Intel();
            // Out-of-range values read back clamped to 0..1; the test checks only the reading, not
            // where the clamping happens.
            intel.ForecastWeather = 1.2;
            Assert.Equal(1.0, intel.ForecastWeather);
            intel.ForecastWeather = -0.3;
            Assert.Equal(0.0, intel.ForecastWeather);
        }

        [Fact]
        public void PlacingAGroupAgainSetsHeightsFromTheNewSpawn()
        {
            var item = new Item();
            item.Add(new Unit());
            item.Add(new Unit());
            item.SetSpawn(new Spawn { Y = 100 });
            item.SetSpawn(new Spawn { Y = 100 });
            // Both placements use Y = 100 and the heights come out 94 and 97, that is 100 - 6 and
            // 100 - 3. So the second SetSpawn recomputes the heights from the new spawn instead of
            // adding to the first.
            Assert.Equal(new[] { 94.0, 97.0 }, item.Units.Select(u => u.Y));
        }

        [Fact]
        public void UnitPositionNeedsThreeParts()
        {
            // "1,2" has two comma-separated parts, and the setter rejects anything but three.
            Assert.Throws<ArgumentException>(() => new Unit().Position = "1,2");
        }
    }
}
