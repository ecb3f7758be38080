/*
 * Models a map marker with a position, type, text, colour and number, built through static
 * factories and rendered as an SQM class block. GenerateBaseMarker copies only the position, and
 * GenerateObjective adds the objective type, the blue colour and a caption. The marker number
 * stays 0 unless the caller sets MarkerNumber.
 */
using System;
using System.Globalization;

using AnvilMG.Models;

namespace AnvilMG.Models
{
    class Marker : BaseMissionModel<Spawn>
    {
        private double _x;
        private double _y;
        private double _z;

        private string _type;
        private string _text;
        private string _colourName;

        private int _markerNumber;

        /// <summary>
        /// Builds on GenerateBaseMarker, then sets type "mil_objective", colour "ColorBlue" and the
        /// given text.
        /// </summary>
        internal static Marker GenerateObjective(Spawn spawn, string markerText)
        {
            var mark = Marker.GenerateBaseMarker(spawn);
            mark.Type = "mil_objective";
            mark.Colour = "ColorBlue";
            mark.Text = markerText;

            return mark;
        }

        internal static Marker GenerateBaseMarker(Spawn spawn)
        {
            var mark = new Marker();
            mark.X = spawn.X;
            mark.Y = spawn.Y;
            mark.Z = spawn.Z;

            return mark;
        }

        /// <summary>
        /// The marker number names both the class and the marker; for example, number 2 gives
        /// "class Item2" with name "anvilMarkerObj2". Coordinates use the invariant culture, so
        /// decimals always use a dot. Text, type and colour are written between quotes exactly as
        /// given.
        /// </summary>
        internal override string ToSQM()
        {
            string result = "\t\tclass Item" + _markerNumber.ToString() + System.Environment.NewLine;
            result += "\t\t{" + System.Environment.NewLine;
            result += "\t\t\tposition[]={" + _x.ToString(CultureInfo.InvariantCulture) + "," + _y.ToString(CultureInfo.InvariantCulture) + "," + _z.ToString(CultureInfo.InvariantCulture) + "};" + System.Environment.NewLine;
            result += "\t\t\tname=\"anvilMarkerObj" + _markerNumber.ToString() + "\";" + System.Environment.NewLine;
            result += "\t\t\ttext=\"" + _text + "\";" + System.Environment.NewLine;
            result += "\t\t\ttype=\"" + _type + "\";" + System.Environment.NewLine;
            result += "\t\t\tcolorName=\"" + _colourName + "\";" + System.Environment.NewLine;
            result += "\t\t};" + System.Environment.NewLine;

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

        internal int MarkerNumber
        {
            get
            {
                return _markerNumber;
            }
            set
            {
                _markerNumber = value;
            }
        }

        internal string Colour
        {
            get
            {
                return _colourName;
            }
            set
            {
                _colourName = value;
            }
        }

        internal string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }

        }
    }
}
