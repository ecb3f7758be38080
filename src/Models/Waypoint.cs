/*
 * Models a group waypoint at a position with a type, optional activation text, synchronisation ids
 * and optional behaviour settings, and renders it as an SQM class block indented four tabs deep.
 * Static factories create SAD, GUARD and MOVE waypoints through GenerateBaseWaypoint, which copies
 * only the position. Callers then set the behaviour, number and activation text through the
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using AnvilMG.Models;
using AnvilMG.Sources;

namespace AnvilMG.Models
{
    /// <summary>
    /// Group waypoint. Enum settings left at UNCHANGED are left out of the output, and underscores in
    /// enum names become spaces, e.g. STAG_COLUMN is written "STAG COLUMN".
    /// </summary>
    class Waypoint : BaseMissionModel<Spawn>
    {
        private double _x;
        private double _y;
        private double _z;

        private string _type;
        private RulesOfEngagement _combatROE;
        private Formations _formation;
        private MovementSpeeds _speed;
        private CombatTypes _combat;

        /// <summary>
        /// Numbers the class block written by ToSQM. It stays 0 unless WaypointNumber is set.
        /// </summary>
        private int _waypointNumber;
        private List<int> _sync = new List<int>();

        private string _onActivate;

        internal static Waypoint GenerateSearchAndDestroy(Spawn spawn)
        {
            var wp = Waypoint.GenerateBaseWaypoint(spawn);
            wp.Type = "SAD";

            return wp;
        }

        internal static Waypoint GenerateGuard(Spawn spawn)
        {
            var wp = Waypoint.GenerateBaseWaypoint(spawn);
            wp.Type = "GUARD";

            return wp;
        }

        internal static Waypoint GenerateMove(Spawn spawn)
        {
            var wp = Waypoint.GenerateBaseWaypoint(spawn);
            wp.Type = "MOVE";

            return wp;
        }

        /// <summary>
        /// Only the position is copied, so type, activation text, number and every behaviour
        /// setting keep their field defaults until a caller changes them.
        /// </summary>
        internal static Waypoint GenerateBaseWaypoint(Spawn spawn)
        {
            return new Waypoint
                       {
                           X = spawn.X,
                           Y = spawn.Y,
                           Z = spawn.Z,
                       };
        }

        /// <summary>
        /// The class block is named after WaypointNumber; for example, 1 gives "class Item1". The
        /// position uses the invariant culture. The type line is always written, so a waypoint
        /// built without a factory writes type="".
        /// </summary>
        internal override string ToSQM()
        {
            string result = "\t\t\t\tclass Item" + _waypointNumber.ToString() + System.Environment.NewLine;

            result += "\t\t\t\t{" + System.Environment.NewLine;
            result += "\t\t\t\t\tposition[]={" + _x.ToString(CultureInfo.InvariantCulture) + "," + _y.ToString(CultureInfo.InvariantCulture) + "," + _z.ToString(CultureInfo.InvariantCulture) + "};" + System.Environment.NewLine;

            // The activation line is written only for non-empty text. Each double quote is doubled
            // so the text stays one quoted string; for example, hint "go" becomes hint ""go"".
            if (this._onActivate != null && this._onActivate.Length > 0)
            {
                result += "\t\t\t\t\texpActiv=\"" + _onActivate.Replace("\"", "\"\"") + "\";" + System.Environment.NewLine;    
            }

            result += "\t\t\t\t\ttype=\"" + _type + "\";" + System.Environment.NewLine;

            if (_sync.Count() > 0)
            {
                result += "\t\t\t\t\tsynchronizations[]={" + string.Join(",", _sync) + "};" + System.Environment.NewLine;
            }

            // CombatROE is written as combatMode, while the CombatMode property is written as
            // combat. Each of these four lines is left out while its value is UNCHANGED.
            if (this._combatROE != RulesOfEngagement.UNCHANGED)
            {
                result += "\t\t\t\t\tcombatMode=\"" + _combatROE.ToString().Replace('_', ' ') + "\";" + System.Environment.NewLine;   
            }

            if (this._formation != Formations.UNCHANGED)
            {
                result += "\t\t\t\t\tformation=\"" + _formation.ToString().Replace('_', ' ') + "\";" + System.Environment.NewLine;
            }

            if (this._speed != MovementSpeeds.UNCHANGED)
            {
                result += "\t\t\t\t\tspeed=\"" + _speed.ToString().Replace('_', ' ') + "\";" + System.Environment.NewLine;
            }

            if (this._combat != CombatTypes.UNCHANGED)
            {
                result += "\t\t\t\t\tcombat=\"" + _combat.ToString().Replace('_', ' ') + "\";" + System.Environment.NewLine;
            }

            result += "\t\t\t\t\tclass Effects" + System.Environment.NewLine;
            result += "\t\t\t\t\t{" + System.Environment.NewLine;
            result += "\t\t\t\t\t};" + System.Environment.NewLine;

            // showWP="NEVER" and an empty Effects class are written for every waypoint.
            result += "\t\t\t\t\tshowWP=\"NEVER\";" + System.Environment.NewLine;
            result += "\t\t\t\t};" + System.Environment.NewLine;

            return result;
        }

        internal double X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        internal double Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        internal double Z
        {
            get
            {
                return _z;
            }
            set
            {
                _z = value;
            }
        }

        internal string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        internal int WaypointNumber
        {
            get
            {
                return _waypointNumber;
            }
            set
            {
                _waypointNumber = value;
            }
        }

        internal List<int> Synchronised
        {
            get
            {
                return _sync;
            }
            set
            {
                _sync = value;
            }
        }

        internal string OnActivate
        {
            get
            {
                return this._onActivate;
            }
            set
            {
                this._onActivate = value;
            }
        }

        internal RulesOfEngagement CombatROE
        {
            get
            {
                return _combatROE;
            }
            set
            {
                _combatROE = value;
            }
        }

        /// <summary>
        /// Feeds the combat line of the output, not combatMode, which comes from CombatROE.
        /// </summary>
        internal CombatTypes CombatMode
        {
            get
            {
                return _combat;
            }
            set
            {
                _combat = value;
            }
        }

        internal Formations Formation
        {
            get
            {
                return _formation;
            }
            set
            {
                _formation = value;
            }
        }

        internal MovementSpeeds Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
            }
        }
    }
}
