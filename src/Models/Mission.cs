/*
 * Gathers a whole mission (addons, intel, one group of items, markers, triggers and a map name)
 * and writes it as mission file text. ToSQM writes a version line and the Mission class, numbering
 * markers and triggers from 0 as it goes. It then appends Intro, OutroWin and OutroLoose sections,
 * built from the map's addons and the same intel. RequireAddon keeps the addon list free of
 * duplicates, and AddItem and GenerateFunctionModule add items to the group. The list properties
 * hand out the live lists for callers to fill before writing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Dynamic;

namespace AnvilMG.Models
{
    class Mission : BaseMissionModel<Mission>
    {
        Intel _intel = new Intel();
        Group _group = new Group();
        String _mapName = "chernarus";

        List<string> _addons = new List<string>();
        Random _rnd = new Random();
        List<Trigger> _triggers = new List<Trigger>();
        List<Marker> _markers = new List<Marker>();
        bool _hasFunctionModule = false;


        override internal string ToSQM() {
            string data = "version=11;" + System.Environment.NewLine;
            data += "class Mission" + System.Environment.NewLine;
            data += "{" + System.Environment.NewLine;
            data += "\taddOns[]=" + System.Environment.NewLine;
            data += "\t{" + System.Environment.NewLine;
            // Addons are written in the order they were required, and every entry, including the
            // last, is followed by a comma.
            foreach (string s in this._addons)
            {
                data += "\t\t\"" + s + "\"," + System.Environment.NewLine;
            }
            data += "\t};" + System.Environment.NewLine;
            data += "\taddOnsAuto[]=" + System.Environment.NewLine;
            data += "\t{" + System.Environment.NewLine;
            foreach (string s in this._addons)
            {
                data += "\t\t\"" + s + "\"," + System.Environment.NewLine;
            }
            data += "\t};" + System.Environment.NewLine;
            // The seed is 1 to 2399999, because the upper bound is exclusive, and it changes on
            // every call.
            data += "\trandomSeed=" + _rnd.Next(1, 2400000) + ";" + System.Environment.NewLine;
            data += _intel.ToSQM();
            data += this._group.ToSQM();
            // The Markers class is written only when at least one marker exists, and its items
            // count equals the list length.
            if (this._markers.Count() > 0)
            {
                data += "\tclass Markers" + System.Environment.NewLine;
                data += "\t{" + System.Environment.NewLine;
                data += "\t\titems=" + this._markers.Count() + ";" + System.Environment.NewLine;
                Int32 markerNo = 0;
                foreach (Marker m in this._markers)
                {
                    // Numbers are reassigned from 0 in list order on every write, before each
                    // marker is written, so reordering the list renumbers the markers and any
                    // earlier number is overwritten.
                    m.MarkerNumber = markerNo;
                    data += m.ToSQM();
                    markerNo += 1;
                }
                data += "\t};" + System.Environment.NewLine;
            }
            if (this._triggers.Count() > 0)
            {
                data += "\tclass Sensors" + System.Environment.NewLine;
                data += "\t{" + System.Environment.NewLine;
                data += "\t\titems=" + this._triggers.Count() + ";" + System.Environment.NewLine;
                Int32 tno = 0;
                foreach (Trigger t in this._triggers)
                {
                    // Triggers are renumbered in the same way as markers, from 0 in list order,
                    // before each one is written.
                    t.TriggerNumber = tno;
                    data += t.ToSQM();
                    tno += 1;
                }
                data += "\t};" + System.Environment.NewLine;
            }
            data += "};" + System.Environment.NewLine;

            // The map is looked up by MapName at write time. The three sections that follow are
            // written after the Mission class has closed, and each one reuses this mission's Intel
            // object.
            Map map = DataManager.Instance.GetMap(_mapName);
            BaseMeta intro = new BaseMeta(map, "Intro", _intel);
            BaseMeta outroWin = new BaseMeta(map, "OutroWin", _intel);
            BaseMeta outroLoose = new BaseMeta(map, "OutroLoose", _intel);
            data += intro.ToSQM();
            data += outroWin.ToSQM();
            data += outroLoose.ToSQM();

            return data;
        }

        internal void RequireAddon(String addon)
        {
            // Duplicates are skipped using exact, case-sensitive string comparison, so the list
            // keeps its first-seen order.
            if (!_addons.Contains(addon))
            {
                _addons.Add(addon);
            }
        }
        internal void AddItem(Item i)
        {
            this._group.Add(i);
        }

        internal void GenerateFunctionModule(Int32 lastId) {
            this.RequireAddon("ca_modules_functions");
            Item logicItem = new Item();
            logicItem.Side = "LOGIC";
            // ItemCount is read before the new item is added to Items.
            logicItem.UnitNumber = ItemCount;
            Unit logicUnit = new Unit();
            logicUnit.X = 100;
            logicUnit.Y = 100;
            logicUnit.Z = 100;
            logicUnit.ArmaName = "FunctionsManager";
            logicUnit.Leader = 1;
            logicUnit.Skill = 0.6;
            logicUnit.Player = "NON PLAYABLE";
            logicUnit.Side = "LOGIC";
            logicUnit.Rank = "PRIVATE";
            // Unit.ToSQM reads these values: azimuth -1 leaves out the azimut line, NON PLAYABLE
            // leaves out the player line and PRIVATE leaves out the rank line, while Leader 1
            // writes a leader line.
            logicUnit.Azimuth = -1;
            // The id is not computed here; it comes from the caller through lastId.
            logicUnit.Id = lastId;
            logicItem.Units.Add(logicUnit);
            // Items returns the group's own list, so this adds the item straight to the group.
            Items.Add(logicItem);
            this.HasFunctionModule = true;
        }

        internal String MapName {
            get {
                return _mapName;
            }
            set {
                _mapName = value;
            }
        }

        internal Intel MissionIntel {
            get {
                return _intel;
            }
            set {
                _intel = value;
            }
        }
        internal Int32 ItemCount {
            get {
                return _group.ItemCount;
            }
        }
        /// <summary>
        /// The getter hands out the group's list itself, and the setter replaces that list in the
        /// group.
        /// </summary>
        internal List<Item> Items {
            get {
                return _group.Items;
            }
            set {
                _group.Items = value;
            }
        }
        /// <summary>
        /// The getter returns the live list that ToSQM numbers and writes, and the setter replaces
        /// it.
        /// </summary>
        internal List<Trigger> Triggers {
            get {
                return this._triggers;
            }
            set {
                _triggers = value;
            }
        }
        internal List<Marker> Markers {
            get {
                return this._markers;
            }
            set {
                _markers = value;
            }
        }

        internal bool HasFunctionModule {
            get {
                return _hasFunctionModule;
            }
            set {
                _hasFunctionModule = value;
            }
        }
    }
}
