/*
 * Holds one shared set of maps, spawn points, group templates, units and scripts, read from JSON
 * files under data/ for the generators to look up by name or pick at random. Instance creates the
 * object on first use. LoadObjects must run before any lookup finds anything, and WriteObjects
 * saves the lists back to the custom files. Name lookups throw when nothing matches, while
 * GetRandomSpawnNear returns null instead.
 */
using AnvilMG.Generators;
using AnvilMG.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AnvilMG
{
    class DataManager
    {
        private static DataManager _instance;

        private List<Map> _maps = new List<Map>();
        private List<Spawn> _spawns = new List<Spawn>();
        private List<GroupTemplate> _groups = new List<GroupTemplate>();
        private List<Unit> _units = new List<Unit>();
        private List<Script> _scripts = new List<Script>();

        private Random _random = new Random();

        internal DataManager()
        {
            
        }

        internal static DataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Base files are read first and custom files appended after, so in each list built-in
        /// entries come before custom ones. A First() lookup therefore picks the built-in entry
        /// when a name appears in both. Scripts come only from scripts.json and have no custom
        /// file.
        /// </summary>
        internal void LoadObjects()
        {
            _maps = Map.LoadFromJson("data/maps.json", false);
            _spawns = Spawn.LoadFromJson("data/spawns.json", false);
            _groups = GroupTemplate.LoadFromJson("data/groups.json", false);
            _units = Unit.LoadFromJson("data/units.json", false);
            ReloadScripts();

            _maps.AddRange(Map.LoadFromJson("data/custom_maps.json", true));
            _spawns.AddRange(Spawn.LoadFromJson("data/custom_spawns.json", true));
            _groups.AddRange(GroupTemplate.LoadFromJson("data/custom_groups.json", true));
            _units.AddRange(Unit.LoadFromJson("data/custom_units.json", true));
            
        }

        internal void WriteObjects()
        {
            // Whole lists are handed over; WriteToJson keeps only the custom entries.
            Map.WriteToJson("data/custom_maps.json", _maps);
            Spawn.WriteToJson("data/custom_spawns.json", _spawns);
            GroupTemplate.WriteToJson("data/custom_groups.json", _groups);
            Unit.WriteToJson("data/custom_units.json", _units);
        }

        /// <summary>
        /// Replaces the script list rather than appending to it, so calling it again refreshes the
        /// list.
        /// </summary>
        internal void ReloadScripts()
        {
            _scripts = Script.LoadFromJson("data/scripts.json", false);
        }

        internal GroupTemplate GetGroup(string groupName)
        {
            // First throws InvalidOperationException when no group has this name; with duplicate
            // names the earliest loaded entry wins.
            return _groups.First(o => o.Name == groupName);
        }

        internal Unit GetUnit(string unitName)
        {
            // Hands back Copy() of the first unit whose AnvilName matches rather than the list
            // entry; no match throws InvalidOperationException.
            return _units.First(o => o.AnvilName == unitName).Copy();
        }

        internal Map GetMap(string mapName)
        {
            return _maps.First(o => o.MapName == mapName);
        }

        internal Spawn GetRandomSpawn(string mapName, Sources.SpawnType spawnType = Sources.SpawnType.Any)
        {
            // Random.Next(n) gives an index from 0 to n-1, so with four matching spawns any index
            // from 0 to 3 can come up. With none, Next(0) returns 0 and indexing the empty list
            // throws ArgumentOutOfRangeException rather than returning null.
            var spawns = _spawns.Where(o => o.MapName == mapName);
            if (spawnType == Sources.SpawnType.Any)
            {
                return spawns.ToList()[_random.Next(spawns.Count())];
            }
            else
            {
                spawns = spawns.Where(o => o.SpawnType == spawnType).ToArray();
                return spawns.ToList()[_random.Next(spawns.Count())];
            }
        }

        internal Spawn GetRandomSpawnNear(Spawn spawn, double min_distance = 100.0, double max_distance = -1.0, Sources.SpawnType spawn_type = Sources.SpawnType.Any)
        {
            // Both bounds are strict, and the map must match. The given spawn is 0 away from
            // itself, so it drops out whenever min_distance is zero or more. With 300 and 1200, a
            // spawn 800 away stays and one exactly 300 away does not.
            var spawns = _spawns.Where(s => s.DistanceFrom(spawn) > min_distance && s.MapName == spawn.MapName);
            // A non-positive max_distance, such as the default -1, means there is no upper bound.
            if (max_distance > 0.0)
            {
                spawns = spawns.Where(s => s.DistanceFrom(spawn) < max_distance);
            }
            if (spawn_type != Sources.SpawnType.Any)
            {
                spawns = spawns.Where(s => s.SpawnType == spawn_type);
            }

            // Unlike GetRandomSpawn, an empty result gives null, which callers must check.
            if (spawns.Count() == 0)
            {
                return null;
            }
            return spawns.ToList()[_random.Next(0, spawns.Count())];

        }

        /// <summary>
        /// The setters swap in whole lists, and WriteObjects later saves whatever list is held at
        /// that time.
        /// </summary>
        internal List<Map> Maps
        {
            get
            {
                return _maps;
            }
            set
            {
                _maps = value;
            }
        }

        internal List<Spawn> Spawns
        {
            get
            {
                return _spawns;
            }
            set
            {
                _spawns = value;
            }
        }

        internal List<GroupTemplate> Groups
        {
            get
            {
                return _groups;
            }
            set
            {
                _groups = value;
            }
        }

        internal List<Unit> Units
        {
            get
            {
                return _units;
            }
            set
            {
                _units = value;
            }
        }

        internal List<Script> Scripts
        {
            get
            {
                return _scripts;
            }
            set
            {
                _scripts = value;
            }
        }
    }
}
