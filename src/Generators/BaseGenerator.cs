/*
 * Base mission generator: groups are added with BuildGroup, then Generate picks a random centre
 * spawn on the map, places the groups, lets subclasses add triggers and waypoints, renders the
 * mission as SQM text under a comment header, and optionally writes a mission folder with copied
 * scripts. Subclasses override PlaceUnits, GenerateTriggers and GenerateWaypoints, which all work
 * from the shared centre in _missionDatum and may draw from the shared _rnd. BuildGroup must run
 * before Generate, since placement visits only the groups already in the mission.
 */
using System;
using System.IO;
using System.Collections.Generic;

using AnvilMG.Models;
using AnvilMG.Sources;

namespace AnvilMG.Generators
{
    class BaseGenerator
    {
        /// <summary>
        /// Centre spawn of the mission, chosen at the start of BuildMissionData. Placement,
        /// triggers and waypoints are all laid out relative to it, so it is unset until Generate
        /// runs.
        /// </summary>
        protected Spawn _missionDatum;

        protected Mission _mission = new Mission();
        protected List<Script> _scripts = new List<Script>();

        protected string _name = "NewMission";
        protected string _description;

        protected Random _rnd = new Random();

        /// <summary>
        /// Next id to give to a unit or to the function module. In this class it starts at 0 and
        /// only grows: once per unit built and once when the function module is created.
        /// </summary>
        protected int _lastId;

        protected MissionGeneratorType _missionType;
        /// <summary>
        /// Read by subclass waypoint code. When it is false, the capture generator skips the WEST
        /// search-and-destroy waypoints and adds an objective marker instead.
        /// </summary>
        protected bool _generateBluforWaypoints = true;



        /// <summary>
        /// The steps run in a fixed order. ToSQM fills MissionText, and WriteFolder writes
        /// MissionText to disk, so it must come after ToSQM. The folder is written only when
        /// setExportFolder equals exactly 1, and any other value skips it; the SQM text is returned
        /// either way.
        /// </summary>
        internal string Generate()
        {
            MessageLogger.Instance.LogMessage("Building mission data");
            BuildMissionData();

            MessageLogger.Instance.LogMessage("Generating SQM file");
            ToSQM();

            if (Properties.Settings.Default.setExportFolder == 1)
            {
                MessageLogger.Instance.LogMessage("Writing mission folder");
                WriteFolder();
            }
            else
            {
                MessageLogger.Instance.LogMessage("Mission folder output disabled - skipping");
            }

            MessageLogger.Instance.LogMessage("Mission generation complete");
            return MissionText;
        }

        /// <summary>
        /// Builds a header of comment lines naming the mission, map and description, then appends
        /// the mission's own SQM text. The result is stored in MissionText rather than returned.
        /// </summary>
        private void ToSQM()
        {
            string missionText = "//" + Environment.NewLine;
            missionText += "// This mission was generated with AnvilMG mission generator" + Environment.NewLine;
            missionText += "// http://www.mission-tool.example/" + Environment.NewLine;
            missionText += "//" + Environment.NewLine;
            missionText += "// NAME: " + _name + Environment.NewLine;
            missionText += "// MAP: " + _mission.MapName + Environment.NewLine;
            missionText += "// DESCRIPTION: " + Environment.NewLine;
            missionText += "//      " + _description + Environment.NewLine;
            missionText += "//" + Environment.NewLine;

            missionText += _mission.ToSQM();

            MissionText = missionText;
        }

        /// <summary>
        /// Turns a named group template into one group item and appends it to the mission. The
        /// group number is the mission's item count before the add. For example, with two items
        /// already present the new group is 2, its units are named anvilGroup2_0, anvilGroup2_1 and
        /// so on, and anvilGroup2_0 is the leader.
        /// </summary>
        internal void BuildGroup(string groupTemplateName, string side)
        {
            var gt = DataManager.Instance.GetGroup(groupTemplateName);

            var groupNumber = _mission.ItemCount;
            var group = new Item
                            {
                                Side = side,
                                AnvilName = groupTemplateName,
                                UnitNumber = groupNumber,
                            };

            // itemNum numbers units within this group from 0, while _lastId keeps counting across
            // every group, so unit ids keep rising from one BuildGroup call to the next.
            var itemNum = 0;
            foreach (var x in gt.Units)
            {
                // Build the group here and add to Mission
                var unit = DataManager.Instance.GetUnit(x.AnvilName);
               
                unit.ItemNumber = itemNum;
                unit.Id = _lastId;
                unit.Side = side;
                unit.Init = x.Init;
                unit.UnitName = "anvilGroup" + groupNumber.ToString() + "_" + itemNum.ToString();

                // Only the first unit's init gets the extra statement that stores its group in a
                // variable named anvilGroupN. If the template init is null, string concatenation
                // treats it as empty.
                if (itemNum == 0)
                {
                    unit.Init = unit.Init + 
                        "anvilGroup" + groupNumber.ToString() + " = group this;";
                }

                if (itemNum == 0)
                {
                    unit.Leader = 1;
                }

                group.Add(unit);
                // Every addon the unit lists is registered on the mission. This loop does not skip
                // addons that earlier units already registered.
                foreach (var addon in unit.Addons)
                {
                    _mission.RequireAddon(addon);
                }

                itemNum ++;
                _lastId ++;   
            }

            _mission.AddItem(group);
        }


        /// <summary>
        /// Default placement asks DataManager for a separate random spawn near the centre for each
        /// group in turn, so groups may land at different points.
        /// </summary>
        internal virtual void PlaceUnits()
        {
            foreach (var item in _mission.Items)
            {
                var spawn = DataManager.Instance.GetRandomSpawnNear(_missionDatum, 100, -1, SpawnType.Any);
                item.SetSpawn(spawn);
            }
        }

        /// <summary>
        /// Empty hook where subclasses add waypoints. BuildMissionData calls it after
        /// GenerateTriggers.
        /// </summary>
        internal virtual void GenerateWaypoints()
        {
            
        }

        /// <summary>
        /// Empty hook where subclasses add triggers. It runs before GenerateWaypoints.
        /// </summary>
        internal virtual void GenerateTriggers()
        {

        }

        internal void RequireAddon(string addonName)
        {
            _mission.RequireAddon(addonName);
        }

        /// <summary>
        /// The centre spawn is drawn for MapName first, because the three steps that follow all
        /// read _missionDatum. MapName must therefore be set beforehand.
        /// </summary>
        private void BuildMissionData()
        {
            _missionDatum = DataManager.Instance.GetRandomSpawn(MapName, SpawnType.Any);

            PlaceUnits();

            GenerateTriggers();
            GenerateWaypoints();
        }

        private void WriteFolder()
        {
            // outputs the file and puts it into a folder with all the dependencies

            MessageLogger.Instance.LogMessage("Checking for existing folder...");
            // The folder is named Name.MapName inside the configured mission folder. For example,
            // mission Raid on map CHERNARUS gives a folder called Raid.CHERNARUS.
            var path = Properties.Settings.Default.setMissionFolder + "/" + Name + "." + MapName;
            // An existing folder with that name is deleted together with all its contents, so
            // files from an earlier run do not mix with the new output.
            if (Directory.Exists(path))
            {
                MessageLogger.Instance.LogMessage("Removing existing folder");
                Directory.Delete(path, true);
            }

            MessageLogger.Instance.LogMessage("Creating new mission folder");
            Directory.CreateDirectory(path);

            MessageLogger.Instance.LogMessage("Writing SQM file to disk");
            // Append is false, so any existing mission.sqm is overwritten rather than extended.
            using (var writer = new StreamWriter(path + "/mission.sqm", false))
            {
                writer.Write(MissionText);
                writer.Close();
            }

            MessageLogger.Instance.LogMessage("Writing scripts - " + _scripts.Count.ToString() + " found");
            // Each required script is copied from a scripts folder relative to the working
            // directory, overwriting any copy already there. A missing source file is only logged
            // and the loop carries on, so generation still finishes without that script.
            foreach (Script script in _scripts)
            {
                if (!File.Exists("scripts/" + script.Title + Script.FileExtension))
                {
                    MessageLogger.Instance.LogMessage("ERROR WRITING SCRIPT:");
                    MessageLogger.Instance.LogMessage("\t\tUnable to load the required script - " +
                                                      script.Title + Script.FileExtension +
                                                      ". Please check it has been downloaded");
                }
                else
                {
                    MessageLogger.Instance.LogMessage("\t\tWriting scripts/" + script.Title + Script.FileExtension);
                    File.Copy("scripts/" + script.Title + Script.FileExtension, path + "/" + script.Title + Script.FileExtension, true);
                }
            }

            MessageLogger.Instance.LogMessage("Script generation complete");
        }

        /// <summary>
        /// Puts the item at a random point on a ring around the spawn. The angle is uniform in [0,
        /// 2π) radians, and the radius is an integer from minRadius to maxRadius - 1, because
        /// Random.Next excludes its upper bound. The offset goes into X and Z, while Y is copied
        /// unchanged.
        /// </summary>
        internal void placeInCircle(Item item, Spawn spawn, int minRadius=10, int maxRadius=40, bool faceTowards=false)
        {
            var angle = _rnd.NextDouble() * 2 * Math.PI;
            var radius = _rnd.Next(minRadius, maxRadius);

            var s = new Spawn
                        {
                            X = spawn.X + radius * Math.Cos(angle),
                            Y = spawn.Y,
                            Z = spawn.Z + radius * Math.Sin(angle),
                        };
            item.SetSpawn(s);
            // The azimuth is the placement angle converted to degrees. faceTowards turns it by
            // half a turn and keeps it within 0 to 360. For example, a placement at 90 degrees
            // gets 270, and one at 200 gets 20.
            var a = angle * 180 / Math.PI;
            if (faceTowards)
            {
                a += a > 180 ? -180 : 180;
            }
            item.SetAzimuth(a);      
        }

        /// <summary>
        /// Adds one MOVE waypoint at the spawn with white rules of engagement, safe combat mode,
        /// normal speed and a staggered column, whose activation starts either a patrol or a defend
        /// task. The function module is created only when the mission has none yet, and it takes
        /// the next id from _lastId.
        /// </summary>
        internal void generateDefensiveWaypoints(Spawn spawn, Item item, int chanceOfPatrol=20)
        {
            if (!_mission.HasFunctionModule)
            {
                _mission.GenerateFunctionModule(_lastId);
                _lastId ++;
            }

           
            Waypoint wp = Waypoint.GenerateMove(spawn);
            wp.CombatROE = RulesOfEngagement.WHITE;
            wp.CombatMode = CombatTypes.SAFE;
            wp.Speed = MovementSpeeds.NORMAL;
            wp.Formation = Formations.STAG_COLUMN;
            // Random.Next(0, 100) yields 0 to 99 and the test is inclusive, so the default of 20
            // matches 21 of the 100 values, a 21 percent chance of a patrol with 300 passed to it.
            // A chance of 0 still patrols 1 percent of the time.
            if (_rnd.Next(0, 100) <= chanceOfPatrol)
            {
                // The waypoint was just created with no activation text, so += leaves only this
                // statement in it.
                wp.OnActivate += "[group this, getPos this, 300] call bis_fnc_taskPatrol;";
            }
            else
            {
                wp.OnActivate += "[group this, getPos this] call bis_fnc_taskDefend;";
            }

            item.Waypoints.Add(wp);
        }

        internal Intel MissionIntel
        {
            get
            {
                return _mission.MissionIntel;
            }
            set
            {
                _mission.MissionIntel = value;
            }
        }

        [System.ComponentModel.Bindable(true)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [System.ComponentModel.Bindable(true)]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Stored on the mission rather than here, so the SQM header, the spawn lookup and the
        /// folder name all read the same value.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public string MapName
        {
            get
            {
                return _mission.MapName;
            }
            set
            {
                _mission.MapName = value;
            }
        }

        /// <summary>
        /// Set by ToSQM during Generate and read by WriteFolder. It is null before the first
        /// Generate call.
        /// </summary>
        public string MissionText { get; set; }

        /// <summary>
        /// These are the scripts WriteFolder copies into the mission folder.
        /// </summary>
        internal List<Script> RequiredScripts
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

        /// <summary>
        /// Holds the groups added by BuildGroup; subclasses filter these items by their Side
        /// string.
        /// </summary>
        internal List<Item> Groups
        {
            get
            {
                return _mission.Items;
            }
        }

        internal MissionGeneratorType MissionType
        {
            get
            {
                return _missionType;
            }
        }

        internal bool GenerateBluforWaypoints
        {
            get
            {
                return _generateBluforWaypoints;
            }
            set
            {
                _generateBluforWaypoints = value;
            }
        }
    }
}
