/*
 * Holds one unit: its position, facing, side, player type, rank, skill, names and required addons,
 * and writes it as an Item class for the mission file. The public properties carry property-grid
 * attributes, with drop-down values supplied by the item-source classes; the internal properties
 * are set from code. ToSQM reads the fields and leaves out several lines when a value equals its
 * marker value. ItemNumber and Id are not assigned here and stay 0 unless a caller sets them. Copy
 * builds a new unit from this one's type and default settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using AnvilMG.Sources;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace AnvilMG.Models
{
    class Unit : BaseMissionModel<Unit>
    {
        double _x = 0;
        double _y = 0;
        double _z = 0;
        double _azimuth = 0;
        int _id = 0;
        String _armaName;
        String _anvilName;
        String _unitName;
        /// <summary>
        /// A new unit starts as side WEST, player type PLAY CDG, not a leader, skill 0.5 and rank
        /// SERGEANT, so ToSQM writes the player and rank lines unless these change.
        /// </summary>
        String _side = "WEST";
        String _player = "PLAY CDG";
        int _leader = 0;
        double _skill = 0.5;
        String _rank = "SERGEANT";
        /// <summary>
        /// An empty Init is treated like null in ToSQM and skipped.
        /// </summary>
        String _init = "";
        List<string> _addons = new List<string>();

        override internal string ToSQM()
        {
            // ItemNumber forms part of the class name; for example, ItemNumber 2 gives class
            // Item2.
            String data = "\t\t\t\tclass Item" + ItemNumber + System.Environment.NewLine;
            data += "\t\t\t\t{" + System.Environment.NewLine;
            // Numbers are written with the invariant culture, so a decimal comma never breaks this
            // comma-separated list.
            data += "\t\t\t\t\tposition[]={" + this.X.ToString(CultureInfo.InvariantCulture) + "," + this.Y.ToString(CultureInfo.InvariantCulture) + "," + this.Z.ToString(CultureInfo.InvariantCulture) + "};" + System.Environment.NewLine;
            data += "\t\t\t\t\tid=" + this.Id + ";" + System.Environment.NewLine;
            data += "\t\t\t\t\tside=\"" + this.Side + "\";" + System.Environment.NewLine;
            // A null ArmaName concatenates as empty text, which gives vehicle="".
            data += "\t\t\t\t\tvehicle=\"" + this._armaName + "\";" + System.Environment.NewLine;
            // -1 marks a unit with no facing, so no azimut line is written; any other value,
            // including 0, is written.
            if (this.Azimuth != -1)
            {
                // Written with six decimals, e.g. 315.832750441429 gives 315.832750.
                data += String.Format(CultureInfo.InvariantCulture, "\t\t\t\t\tazimut={0:0.000000};", this.Azimuth) + System.Environment.NewLine;
            }
            // Only the exact string NON PLAYABLE leaves out the player line; every other string is
            // written as given.
            if (Player != "NON PLAYABLE")
            {
                data += "\t\t\t\t\tplayer=\"" + Player + "\";" + System.Environment.NewLine;
            }
            // Only a Leader value of exactly 1 writes the line; 0 or any other number writes
            // nothing.
            if (this.Leader == 1)
            {
                data += "\t\t\t\t\tleader = 1;" + System.Environment.NewLine;
            }
            // PRIVATE is left out. Any other rank, including values that are not in the rank list,
            // is written in quotes.
            if (this.Rank != "PRIVATE")
            {
                data += "\t\t\t\t\trank=\"" + this.Rank + "\";" + System.Environment.NewLine;
            }
            data += "\t\t\t\t\tskill=" + this._skill.ToString(CultureInfo.InvariantCulture) + ";" + System.Environment.NewLine;
            // A double quote in the init text is doubled, so it stays inside the quoted string.
            if (Init != "" && Init != null)
            {
                data += "\t\t\t\t\tinit=\"" + this.Init.Replace("\"", "\"\"") + "\";" + System.Environment.NewLine;
            }

            // Text is written only when UnitName is not null; an empty string still writes
            // text="".
            if(this._unitName != null) {
                data += "\t\t\t\t\ttext=\"" + this._unitName + "\";" + System.Environment.NewLine;
            }

            data += "\t\t\t\t};" + System.Environment.NewLine;

            return data;
        }

        internal Unit Copy()
        {
            // Position, facing, type names, player type, leader flag, skill, rank and addons are
            // copied. Id, Init, UnitName and ItemNumber keep the new unit's defaults: 0, empty,
            // null and 0.
            Unit u = new Unit();
            u.X = this.X;
            u.Y = this.Y;
            u.Z = this.Z;
            u.Azimuth = this._azimuth;
            u.Side = this._side;

            u.ArmaName = this._armaName;
            u.AnvilName = this._anvilName;
            u.Player = this._player;
            u.Leader = this._leader;
            u.Skill = this._skill;
            u.Rank = this._rank;
            // Addons is assigned by reference, so the copy and this unit share one list, and
            // adding an addon through either one changes both.
            u.Addons = this._addons;
            return u;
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
        internal double Azimuth
        {
            get
            {
                return _azimuth;
            }
            set
            {
                _azimuth = value;
            }
        }
        internal int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// The grid offers values from SideItemSource, but the setter accepts any string, and ToSQM
        /// writes it unchanged.
        /// </summary>
        [DisplayName("Side")]
        [Category("General")]
        [Description("The DEFAULT side that this unit belongs to, (e.g. 'EAST' or 'WEST').")]
        [ItemsSource(typeof(SideItemSource))]
        public String Side
        {
            get
            {
                return _side;
            }
            set
            {
                _side = value;
            }
        }

        /// <summary>
        /// ToSQM writes this value as vehicle; it never writes AnvilName.
        /// </summary>
        [Category("Type")]
        [DisplayName("Arma Unit Name")]
        [Description("The editor string which describes this unit - e.g. 'USMC_Soldier'.  This is the name that is output in the mission file.")]        
        public String ArmaName {
            get
            {
                return _armaName;
            }
            set
            {
                _armaName = value;
            }
        }

        [Category("Type")]
        [DisplayName("Anvil Unit Name")]
        [Description("The name used to refer to this unit type in AnvilMG.  This can be the same as Arma name e.g. 'USMC_Soldier', or different to allow a custom unit to be built, e.g. 'My_USMC_Soldier'.")]
        public String AnvilName
        {
            get
            {
                return _anvilName;
            }
            set
            {
                _anvilName = value;
            }
        }

        /// <summary>
        /// The grid offers values from PlayerItemSource. ToSQM compares against NON PLAYABLE
        /// exactly, so any other spelling or case is written as a player line.
        /// </summary>
        [Description("The DEFAULT type of player unit, e.g 'PLAYER', 'PLAYABLE', 'PLAYABLE AS GUNNER'.")]
        [Category("General")]
        [ItemsSource(typeof(PlayerItemSource))]
        [DisplayName("Player Type")]
        public String Player {
            get
            {
                return _player;
            }
            set
            {
                _player = value;
            }
        }
        internal int Leader {
            get
            {
                return _leader;
            }
            set
            {
                _leader = value;
            }
        }

        /// <summary>
        /// The setter stores any double without checking the 0 to 1 range. ToSQM writes it in the
        /// invariant culture, so 0.6 gives skill=0.6;.
        /// </summary>
        [DisplayName("Skill")]
        [Editor(typeof(TextBoxEditor), typeof(TextBoxEditor))]
        [Description("A DEFAULT number between 0 (bad) and 1 (good) representing the abilities of an AI player.")]
        [Category("General")]
        public double Skill {
            get {
                return _skill;
            }
            set {
                _skill = value;
            }
        }

        [Description("The DEFAULT rank of this unit.")]
        [DisplayName("Rank")]
        [ItemsSource(typeof(RankItemSource))]
        [Category("General")]
        public String Rank
        {
            get
            {
                return _rank;
            }
            set
            {
                _rank = value;
            }
        }

        /// <summary>
        /// This list object may be shared with other units created through Copy.
        /// </summary>
        [DisplayName("Addons")]
        [Category("General")]
        [Description("A list of addons that are required to use this unit type.")]
        public List<string> Addons
        {
            get
            {
                return _addons;
            }
            set
            {
                _addons = value;
            }
        }

        /// <summary>
        /// The stored text keeps its original quotes; they are doubled only when ToSQM writes it.
        /// </summary>
        internal string Init {
            get {
                return _init;
            }
            set {
                _init = value;
            }
        }

        /// <summary>
        /// Defaults to 0; nothing in this class sets it.
        /// </summary>
        internal int ItemNumber { get; set; }
        /// <summary>
        /// Written and read as "x,y,z" in the invariant culture, and any count other than three
        /// parts throws ArgumentException, for example "1,2" or "1,2,3,4".
        /// </summary>
        public String Position {
            get
            {
                return this.X.ToString(CultureInfo.InvariantCulture) + "," + this.Y.ToString(CultureInfo.InvariantCulture) + "," + this.Z.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // Split keeps empty parts, so "1,,3" passes the count check and then fails in
                // Double.Parse with a FormatException. A null value throws at Split, before the
                // count check.
                string[] parts = value.Split(new char[] { ',' });
                if (parts.Length != 3)
                {
                    throw new ArgumentException("Parsing a unit position - did not receive three co-ordinates! Value received was: " + value);
                }
                // Surrounding spaces are accepted, so "1, 2, 3" parses. If Y or Z fails to parse,
                // the coordinates before it have already been changed.
                this.X = Double.Parse(parts[0], CultureInfo.InvariantCulture);
                this.Y = Double.Parse(parts[1], CultureInfo.InvariantCulture);
                this.Z = Double.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        internal String UnitName
        {
            get
            {
                return _unitName;
            }
            set
            {
                _unitName = value;
            }
        }
    }
}
