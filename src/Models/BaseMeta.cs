/*
 * Writes one named header section of the mission file, which Mission uses for the intro and the
 * two outro sections. ToSQM writes the map's addon list twice, as addOns and addOnsAuto, then a
 * random seed and the intel text it was given, and closes the class.
 */
using System;
using System.Linq;

namespace AnvilMG.Models
{
    class BaseMeta : BaseMissionModel<BaseMeta>
    {
        private Map _map;
        private string _metaName;
        private Intel _intel;
        private Random _rnd = new Random();
        internal BaseMeta(Map map, String metaName, Intel intel)
        {
            _map = map;
            _metaName = metaName;
            _intel = intel;
        }

        internal string ToSQM()
        {
            // Each addon is quoted and the entries are joined with a comma and line break, so the
            // last entry has no trailing comma; the same text fills both lists.
            string addonsList = "\t\t\"" + string.Join("\"," + System.Environment.NewLine + "\t\t\"", _map.Addons) + "\"" + System.Environment.NewLine;
            string output = "class " + _metaName + System.Environment.NewLine;
            output += "{" + System.Environment.NewLine;
            output += "\taddOns[]=" + System.Environment.NewLine;
            output += "\t{" + System.Environment.NewLine;
            output += addonsList;
            output += "\t};" + System.Environment.NewLine;
            output += "\taddOnsAuto[]=" + System.Environment.NewLine;
            output += "\t{" + System.Environment.NewLine;
            output += addonsList;
            output += "\t};" + System.Environment.NewLine;
            // Next's upper bound is exclusive, so the seed is 0 to 2499999, and a new one is drawn
            // on every call.
            output += "\trandomSeed=" + _rnd.Next(0, 2500000).ToString() + ";" + System.Environment.NewLine;
            output += _intel.ToSQM();
            output += "};" + System.Environment.NewLine;
            return output;
        }
    }
}
