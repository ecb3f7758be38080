/*
 * Builds a defensive mission around the mission datum. WEST groups are placed close to the datum
 * and EAST groups in a wide ring around it, and every EAST group attacks the datum. WEST either
 * guards it or, when BLUFOR waypoints are off, gets only an objective marker to defend.
 */
using AnvilMG.Models;
using AnvilMG.Sources;
using System.Linq;

namespace AnvilMG.Generators
{
    class DefenceGenerator : BaseGenerator
    {
        internal DefenceGenerator()
            : base()
        {
            _missionType = MissionGeneratorType.DefensiveMission;
        }

        internal override void PlaceUnits()
        {
            var westGroups = Groups.Where(o => o.Side == "WEST");
            var eastGroups = Groups.Where(o => o.Side == "EAST");

            foreach(Item w in westGroups)
            {
                // West groups land 10 to 40 from the datum and East groups 500 to 1000, so the
                // attackers start well outside the defenders' circle.
                placeInCircle(w, _missionDatum, 10, 40, false);
            }

            foreach (var e in eastGroups)
            {
                placeInCircle(e, _missionDatum, 500, 1000, true);
            }        
        }

        internal override void GenerateWaypoints()
        {
            foreach (var item in Groups)
            {
                // Any group whose side isn't EAST counts as a defender here.
                if (item.Side == "EAST")
                {
                    item.Waypoints.Add(Waypoint.GenerateSearchAndDestroy(_missionDatum));
                }
                else if (_generateBluforWaypoints)
                {
                    item.Waypoints.Add(Waypoint.GenerateGuard(_missionDatum));
                }
            }

            if (!_generateBluforWaypoints)
            {
                _mission.Markers.Add(Marker.GenerateObjective(_missionDatum, "Defend Alpha"));
            }
        }

        internal override void GenerateTriggers()
        {
            _mission.Triggers.Add(Trigger.GenerateEnemyKilledVictory(_missionDatum, 5000));
            _mission.Triggers.Add(Trigger.GenerateNoFriendliesPresent(_missionDatum, 100));
        }
    }
}
