/*
 * Picks three objective spawns and a separate start point for WEST, spreads EAST groups across the
 * objectives, and links everything with waypoints, capture triggers and an ending trigger.
 * PlaceUnits must run first: it calls DefineLocations until a route is found and fills _wps,
 * _wpStart, _westGroups and _wpObjs, which GenerateWaypoints then reads by index 0 to 2. All
 * triggers are built in GenerateWaypoints, so GenerateTriggers adds nothing.
 */
using AnvilMG.Models;
using AnvilMG.Sources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AnvilMG.Generators
{
    /// <summary>
    /// Builds a three-objective patrol: a hilltop and two urban points, chained 300 to 1200 units
    /// apart, visited from the one nearest the start.
    /// </summary>
    class PatrolGenerator : BaseGenerator
    {
        private List<List<Item>> _wpObjs = new List<List<Item>>();
        private List<Spawn> _wps = new List<Spawn>();
        /// <summary>
        /// Where WEST groups are placed: an airfield for air patrols, otherwise a spawn 1000 to
        /// 2000 from the hilltop.
        /// </summary>
        private Spawn _wpStart;
        private IEnumerable<Item> _westGroups;
        private bool _isAir;

        internal PatrolGenerator(bool isAir=false)
            : base()
        {
            _missionType = isAir? MissionGeneratorType.AirPatrolMission: MissionGeneratorType.PatrolMission;
            _isAir = isAir;
        }

        internal override void PlaceUnits()
        {
            _westGroups = Groups.Where(o => o.Side == "WEST");
            var eastGroups = Groups.Where(o => o.Side == "EAST");
           

            var defined = false;
            var iterations = 0;
            // A failed attempt has already moved _missionDatum to another hilltop, so each retry
            // differs. Once the counter passes 100, the loop throws instead of trying again.
            while (!defined)
            {
                defined = DefineLocations();
                iterations ++;
                if (iterations > 100)
                {
                    throw new Exception("Error creating patrol mission - unable to find valid waypoints after 100 attempts");
                }
                
            }

            _wpObjs.Add(new List<Item>());
            _wpObjs.Add(new List<Item>());
            _wpObjs.Add(new List<Item>());

            foreach (var e in eastGroups)
            {
                // Next(0, 3) yields 0, 1 or 2, so each EAST group goes to one objective at random,
                // and a bucket may stay empty.
                _wpObjs[_rnd.Next(0, 3)].Add(e);
            }

            foreach (var w in _westGroups)
            {
                placeInCircle(w, _wpStart, 10, 40, false);
            }
            // Defenders sit 10 to 100 from their own objective, while WEST starts 10 to 40 from
            // the start point.
            for (int j = 0; j <= 2; j++)
            {
                foreach (var e in _wpObjs[j])
                {
                    placeInCircle(e, _wps[j],10,100, true);
                }
            }
        }

        internal override void GenerateWaypoints()
        {
            for (int j = 0; j <= 2; j++)
            {

                foreach (var e in _wpObjs[j])
                {
                    generateDefensiveWaypoints(_wps[j], e, 20);
                }
            }

            if (_generateBluforWaypoints)
            {
                foreach (var w in _westGroups)
                {
                    // The same index 0, 1 or 2 is added to each objective's waypoint and to its
                    // capture trigger below, pairing them one to one in the order Alpha, Bravo,
                    // Charlie.
                    var waypoint = Waypoint.GenerateSearchAndDestroy(_wps[0]);
                    waypoint.Synchronised.Add(0);
                    w.Waypoints.Add(waypoint);
                    waypoint = Waypoint.GenerateSearchAndDestroy(_wps[1]);
                    waypoint.Synchronised.Add(1);
                    w.Waypoints.Add(waypoint);
                    waypoint = Waypoint.GenerateSearchAndDestroy(_wps[2]);
                    waypoint.Synchronised.Add(2);
                    w.Waypoints.Add(waypoint);
                }
            }

            _mission.Markers.Add(Marker.GenerateObjective(_wps[0], "Objective Alpha"));
            _mission.Markers.Add(Marker.GenerateObjective(_wps[1], "Objective Bravo"));
            _mission.Markers.Add(Marker.GenerateObjective(_wps[2], "Objective Charlie"));

            var captureAlpha = Trigger.GenerateCapturePoint(_wps[0], 100, false);
            captureAlpha.OnActivation += "anvilCapture1 = 1; [west, 'HQ'] sideChat 'Objective Alpha cleared, move to Bravo';";
            captureAlpha.Synchronised.Add(0);

            var captureBravo = Trigger.GenerateCapturePoint(_wps[1], 100, false);
            captureBravo.OnActivation += "anvilCapture2 = 1; [west, 'HQ'] sideChat 'Objective Bravo cleared, move to Charlie';";
            captureBravo.Synchronised.Add(1);

            var captureCharlie = Trigger.GenerateCapturePoint(_wps[2], 100, false);
            captureCharlie.OnActivation += "anvilCapture3 = 1; [west, 'HQ'] sideChat 'Objective Charlie cleared, RTB';";
            captureCharlie.Synchronised.Add(2);
            
            _mission.Triggers.Add(captureAlpha);
            _mission.Triggers.Add(captureBravo);
            _mission.Triggers.Add(captureCharlie);

            // Ends the mission once all three capture triggers have set their flags to 1, in
            // whatever order they fire.
            var endTrigger = Trigger.GenerateBaseTrigger(_missionDatum, 0);
            endTrigger.ActivationBy = "ANY";
            endTrigger.Type = "END1";
            endTrigger.Condition = "(anvilCapture1 == 1) and (anvilCapture2 == 1) and (anvilCapture3 == 1);";
            _mission.Triggers.Add(endTrigger);
            
        }

        internal override void GenerateTriggers()
        {
 
        }

        internal bool DefineLocations()
        {
            // A datum that is already a hilltop is kept for the first try; otherwise a random
            // hilltop is chosen. If the map has no hilltop, GetRandomSpawn throws rather than
            // returning null.
            if (_missionDatum.SpawnType != SpawnType.Hilltop)
            {
                _missionDatum = DataManager.Instance.GetRandomSpawn(this.MapName, SpawnType.Hilltop);
            }
            _wps.Clear();
            _wps.Add(_missionDatum);
            // The chain runs from the hilltop to an urban spawn 300 to 1200 from it, then to an
            // urban spawn 300 to 1200 from that one. The third can therefore lie up to 2400 from
            // the hilltop, and it can't be the second spawn itself.
            _wps.Add(DataManager.Instance.GetRandomSpawnNear(_missionDatum, 300.0, 1200.0, SpawnType.Urban));
            _wps.Add(_wps[1] == null ? null : DataManager.Instance.GetRandomSpawnNear(_wps[1], 300.0, 1200.0, SpawnType.Urban));

            if (_wps[0] == null || _wps[1] == null || _wps[2] == null)
            {
                // The next attempt starts from another hilltop.
                _missionDatum = DataManager.Instance.GetRandomSpawn(this.MapName, SpawnType.Hilltop);
                return false;
            }

            if (_isAir)
            {
                _wpStart = DataManager.Instance.GetRandomSpawn(MapName, SpawnType.Airfield);
            }
            else
            {
                _wpStart = DataManager.Instance.GetRandomSpawnNear(_missionDatum, 1000.0, 2000.0);
            }

            // The objectives are sorted nearest-first from the start. The later two are then
            // swapped if the second is farther from the first than the third is. Example:
            // distances from the first of 900 and 400 are swapped, so the one 400 away comes next.
            _wps = _wps.OrderBy(o => o.DistanceFrom(_wpStart)).ToList();

            if (_wps[1].DistanceFrom(_wps[0]) > _wps[2].DistanceFrom(_wps[0]))
            {
                var temp = _wps[1];
                _wps[1] = _wps[2];
                _wps[2] = temp;
            }
            return true;
        }
    }
}
