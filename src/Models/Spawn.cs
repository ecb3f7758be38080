/*
 * Describes a named point on a map with X, Y, Z co-ordinates and a type used to choose locations
 * during generation. The attributes label its properties for an editing grid, where the map name
 * is picked from MapItemSource. It can't be written into a mission file, and DistanceFrom gives
 * the straight-line distance to another spawn.
 */
using AnvilMG.Sources;
using System;
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace AnvilMG.Models
{
    class Spawn: BaseMissionModel<Spawn>
    {
        private string _mapName;
        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// A one-entry cache for DistanceFrom, keyed by the reference of the last spawn asked
        /// about.
        /// </summary>
        private Spawn _lastDistanceSpawn;
        private double _lastDistance;
        private SpawnType _spawnType;

        internal override string ToSQM()
        {
            throw new NotSupportedException("Cannot serialize a Spawn Point as text");
        }

        internal double DistanceFrom(Spawn x)
        {
            // Only a different spawn object triggers a new calculation; asking about the same
            // object again returns the stored value. Example: from (0, 0, 0) to (3, 4, 0) gives
            // sqrt(9 + 16 + 0) = 5.
            if (_lastDistanceSpawn != x)
            {
                _lastDistanceSpawn = x;
                _lastDistance = Math.Sqrt(((_x - x.X) * (_x - x.X)) + ((_y - x.Y) * (_y - x.Y)) + ((_z - x.Z) * (_z - x.Z)));
            }
            return _lastDistance;
        }

        [Category("General"), Description("The name of the map that this spawn point is related to, e.g. 'CHERNARUS'. Note that this MUST match the map name in the maps tab."), DisplayName("Map Name")]
        [ItemsSource(typeof(MapItemSource))]
        public string MapName
        {
            get { return _mapName; }
            set { _mapName = value; }
        }

        [Category("Location"), Description("The X co-ordinate of the spawn point."), DisplayName("X")]
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        [Category("Location"), Description("The Y co-ordinate of the spawn point."), DisplayName("Y")]
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        [Category("Location"), Description("The Z co-ordinate of the spawn point."), DisplayName("Z")]
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        [Category("General"), Description("The type of spawn point - used for mission generation."), DisplayName("Spawn Type")]
        public SpawnType SpawnType
        {
            get
            {
                return _spawnType;
            }
            set
            {
                _spawnType = value;
            }
        }
    }
}
