/*
 * Models a mission trigger: an area at a position with an activation side, activation type,
 * condition, activation statement, end type and synchronisation ids, rendered as an SQM class
 * block. The static factories all start from GenerateBaseTrigger, which sets only the position and
 * two equal radii, then set the side, activation and end type for one rule. Fields a factory
 * leaves alone keep their defaults: EAST, NOT PRESENT, condition "this" and type NONE.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using AnvilMG.Models;

namespace AnvilMG.Models
{
    class Trigger : BaseMissionModel<Spawn>
    {
        private double _x;
        private double _y;
        private double _z;

        private int _a; // dimension a - circle radius
        private int _b; // dimension b - circle radius if an ellipsis

        private string _activationBy = "EAST";
        private string _activationType = "NOT PRESENT";
        private string _condition = "this";

        private string _onActivation;

        private string _type = "NONE";

        private int _sequenceNumber;
        private List<int> _sync = new List<int>();

        /// <summary>
        /// Victory trigger with end type END1, activated when no EAST unit is present in the
        /// circle. The radius parameter is named mapRadius and defaults to 5000.
        /// </summary>
        internal static Trigger GenerateEnemyKilledVictory(Spawn position, int mapRadius = 5000)
        {
            var trig = Trigger.GenerateBaseTrigger(position, mapRadius);
            trig.ActivationBy = "EAST";
            trig.ActivationType = "NOT PRESENT";
            trig.Type = "END1";

            return trig;
        }

        /// <summary>
        /// Trigger of type "LOOSE", activated when no WEST unit is present within the radius, which
        /// defaults to 100.
        /// </summary>
        internal static Trigger GenerateNoFriendliesPresent(Spawn position, int triggerRadius = 100)
        {
            var trig = Trigger.GenerateBaseTrigger(position, triggerRadius);
            trig.ActivationBy = "WEST";
            trig.ActivationType = "NOT PRESENT";
            trig.Type = "LOOSE";

            return trig;
        }

        /// <summary>
        /// Activation is by ANY, so the condition tests the units inside the trigger and holds only
        /// while at least one west unit and no east unit are present. The empty activation type
        /// makes ToSQM leave that line out. With causesVictory false the type stays NONE, so no
        /// type line is written at all.
        /// </summary>
        internal static Trigger GenerateCapturePoint(Spawn position, int triggerRadius = 100, bool causesVictory = true)
        {
            var trig = Trigger.GenerateBaseTrigger(position, triggerRadius);
            trig.Condition =
                "(west countSide thislist > 0) and (east countSide thislist == 0);";
            trig.ActivationBy = "ANY";
            trig.ActivationType = "";
            if (causesVictory)
            {
                trig.Type = "END1";    
            }

            return trig;
        }

        /// <summary>
        /// A and B get the same value, so every factory-built trigger is a circle of that radius.
        /// </summary>
        internal static Trigger GenerateBaseTrigger(Spawn position, int triggerRadius)
        {
            var trig = new Trigger
                           {
                               X = position.X,
                               Y = position.Y,
                               Z = position.Z,

                               A = triggerRadius,
                               B = triggerRadius,
                           };

            return trig;
        }

        /// <summary>
        /// The class block is named after the trigger number; for example, 4 gives "class Item4".
        /// The interruptable, age and empty Effects lines are written for every trigger.
        /// </summary>
        internal override string ToSQM()
        {
            string result = "\t\tclass Item" + _sequenceNumber.ToString() + Environment.NewLine;
            result += "\t\t{" + Environment.NewLine;

            // Numbers use the invariant culture, so a comma decimal separator doesn't change the
            // output.
            result += "\t\t\tposition[]={" + _x.ToString(CultureInfo.InvariantCulture) + "," + _y.ToString(CultureInfo.InvariantCulture) + "," + _z.ToString(CultureInfo.InvariantCulture) + "};" +
                      Environment.NewLine;

            result += "\t\t\ta=" + _a + ";" + Environment.NewLine;
            result += "\t\t\tb=" + _b + ";" + Environment.NewLine;

            result += "\t\t\tactivationBy=\"" + _activationBy + "\";" + Environment.NewLine;
            // activationType is left out when it is empty, as the capture trigger sets it. type is
            // left out while it is NONE. Every other line is always written.
            if (_activationType != "")
            {
                result += "\t\t\tactivationType=\"" + _activationType + "\";" + Environment.NewLine;
            }

            result += "\t\t\tinterruptable=1;" + Environment.NewLine;
            if (Type != "NONE")
            {
                result += "\t\t\ttype=\"" + _type + "\";" + Environment.NewLine;    
            }
            
            result += "\t\t\tage=\"UNKNOWN\";" + Environment.NewLine;
            // Condition and activation text go between quotes unchanged. A null OnActivation
            // concatenates as empty, which gives expActiv="".
            result += "\t\t\texpCond=\"" + _condition + "\";" + Environment.NewLine;
            result += "\t\t\texpActiv=\"" + _onActivation + "\";" + Environment.NewLine;

            result += "\t\t\tclass Effects" + Environment.NewLine;
            result += "\t\t\t{" + Environment.NewLine;
            result += "\t\t\t};" + Environment.NewLine;

            // Synchronisation ids are written only when there are any, joined by commas; for
            // example, ids 3 and 5 give synchronizations[]={3,5};.
            if (_sync.Count() > 0)
            {
                result += "\t\t\tsynchronizations[]={" + string.Join(",", _sync) + "};" +
                          Environment.NewLine;
            }

            result += "\t\t};" + Environment.NewLine;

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

        internal int A
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
            }
        }

        internal int B
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
            }
        }


        internal string ActivationBy
        {
            get
            {
                return _activationBy;
            }
            set
            {
                _activationBy = value;
            }
        }

        internal string ActivationType
        {
            get
            {
                return _activationType;
            }
            set
            {
                _activationType = value;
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

        internal int TriggerNumber
        {
            get
            {
                return _sequenceNumber;
            }
            set
            {
                _sequenceNumber = value;
            }
        }

        internal string Condition
        {
            get
            {
                return _condition;
            }
            set
            {
                _condition = value;
            }
        }

        internal string OnActivation
        {
            get
            {
                return _onActivation;
            }
            set
            {
                _onActivation = value;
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
    }
}
