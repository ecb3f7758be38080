using System.Linq;

using AnvilMG.Models;
using AnvilMG.Sources;

namespace AnvilMG.Generators
{
    /// <summary>
    /// Capture mission: EAST holds the datum, WEST starts further out and must take it.
    /// </summary>
    class CaptureGenerator : BaseGenerator
    {
        internal CaptureGenerator()
        {
            _missionType = MissionGeneratorType.CaptureMission;
        }

        /// <summary>
        /// EAST groups go 10 to 39 from the datum; WEST groups go 500 to 999 out and turn toward
        /// it.
        /// </summary>
        internal override void PlaceUnits()
        {
            // get west units and place in a circle around the center 
            var west = Groups.Where(o => o.Side == "WEST");

            // and east units close to the center
            var east = Groups.Where(o => o.Side == "EAST");

            foreach (var e in east)
            {
                placeInCircle(e, _missionDatum, 10, 40);
            }
            foreach (var w in west)
            {
                placeInCircle(w, _missionDatum, 500, 1000, true);
            }

        }

        internal override void GenerateWaypoints()
        {
            // place defensive waypoints for east
            // place attack waypoints for west - use search and destroy waypoint
            // The first defensive waypoint adds the LOGIC group to Groups, so loop over a copy
            // of the fighting groups.
            foreach (var g in Groups.Where(o => o.Side != "LOGIC").ToList())
            {
                if (g.Side == "WEST")
                {
                    if (_generateBluforWaypoints)
                    {
                        g.Waypoints.Add(Waypoint.GenerateSearchAndDestroy(_missionDatum));
                    }
                }
                else
                {
                    generateDefensiveWaypoints(_missionDatum, g);
                }
            }
            // With no WEST waypoints, an objective marker shows players where to go instead.
            if (!_generateBluforWaypoints)
            {
                _mission.Markers.Add(Marker.GenerateObjective(_missionDatum, "Capture Alpha"));
            }
        }

        /// <summary>
        /// Win when WEST is inside 100 with no EAST there; lose when no WEST remain within 3000.
        /// </summary>
        internal override void GenerateTriggers()
        {
            // add win trigger for capture the point
            _mission.Triggers.Add(
                Trigger.GenerateCapturePoint(_missionDatum, 100, true));

            // add 'lose' trigger when there are no BLUFOR units within range
            _mission.Triggers.Add(
                Trigger.GenerateNoFriendliesPresent(_missionDatum, 3000));
 
        }


    }
}
