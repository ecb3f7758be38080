/*
 * Builds one group entry for an SQM mission file from its side, units and waypoints. SQM nests a
 * Vehicles block listing each unit's own SQM text inside the group class. A Waypoints block
 * follows it only when waypoints exist. SetSpawn and SetAzimuth place and turn all units together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AnvilMG.Models
{
    class Item : BaseMissionModel<Item>
    {

        private string _side;
        private string _name;
        private int _unitNumber;
        private List<Unit> _units = new List<Unit>();
        private List<Waypoint> _waypoints = new List<Waypoint>();

        internal override string ToSQM()
        {
            // UnitNumber becomes the class name suffix, so group 2 is written as class Item2.
            var str = String.Format("\t\tclass Item{0}{1}", this._unitNumber, Environment.NewLine);
            str += "\t\t{" + Environment.NewLine;
            str += "\t\t\tside = \"" + this._side + "\";" + Environment.NewLine;
            str += "\t\t\tclass Vehicles" + Environment.NewLine;
            str += "\t\t\t{" + Environment.NewLine;
            // ItemCount is the current unit count as text. A Vehicles block is written even with
            // no units, as items=0.
            str += "\t\t\t\titems=" + this.ItemCount + ";" + Environment.NewLine;
            foreach (var u in this._units)
            {
                str += u.ToSQM();
            }
            str += "\t\t\t};" + Environment.NewLine;
            if (this._waypoints.Count() > 0)
            {
                str += "\t\t\tclass Waypoints" + Environment.NewLine;
                str += "\t\t\t{" + Environment.NewLine;
                str += "\t\t\t\titems=" + this._waypoints.Count() + ";" + Environment.NewLine;
                int i = 0;
                foreach (var w in this._waypoints)
                {
                    // Waypoints are renumbered from 0 in list order each time ToSQM runs,
                    // overwriting any earlier numbers.
                    w.WaypointNumber = i;
                    str += w.ToSQM();
                    i++;
                }
                str += "\t\t\t};" + Environment.NewLine;
            }
            str += "\t\t};" + Environment.NewLine;
            return str;
        }

        internal void Add(Unit u)
        {
            this._units.Add(u);
        }

        internal void Clear()
        {
            this._units.Clear();
        }

        internal void SetSpawn(Spawn spawn)
        {
            // Units are laid out in a diagonal line from the spawn point. For a spawn at (100,
            // 200), the first unit goes to X 109, Y 194, the second to X 106, Y 197, and the third
            // to X 103, Y 200, all keeping the spawn's Z.
            int zOffset = -6;
            int xOffset = 9;

            foreach (var u in this._units)
            {
                u.X = spawn.X + xOffset;
                u.Y = spawn.Y + zOffset;
                u.Z = spawn.Z;
                zOffset += 3;
                xOffset -= 3;
            }
        }
        internal string Side
        {
            get { return _side; }
            set { _side = value; }
        }
        internal int UnitNumber
        {
            get { return _unitNumber; }
            set { _unitNumber = value; }
        }
        internal string ItemCount
        {
            get { return this._units.Count.ToString(); }
        }
        internal List<Unit> Units
        {
            get { return this._units; }
        }
        internal List<Waypoint> Waypoints
        {
            get { return this._waypoints; }
            // The setter swaps in the given list itself, so later changes made through either
            // reference show up in ToSQM.
            set { this._waypoints = value; }
        }
        internal string AnvilName
        {
            get { return this._name; }
            set { this._name = value; }
        }

        internal void SetAzimuth(double azimuth)
        {
            foreach (var u in this._units)
            {
                u.Azimuth = azimuth;
            }
        }
    }
}
